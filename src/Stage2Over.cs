/*
 * After Stage2GameOver shows the game-over panel, Update counts about 3 s of frame time, then
 * restores full listener volume, hides the panel and loads build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Stage2Over : MonoBehaviour
{
    public GameObject Stage2over;

    private float waitTime = 0;
    public bool Over = false;

    // Start is called before the first frame update
    void Start()
    {
        Stage2over.SetActive(false);
    }

    public void Update()
    {
        if (Over == true)
        {
            // Over is cleared before LoadScene so this branch runs only once.
            if (waitTime >= 3.0f)
            {
                Over = false;
                AudioListener.volume = 1;
                Stage2over.SetActive(false);
                SceneManager.LoadScene(0);
            }
            waitTime += Time.deltaTime;
        }
    }

    public void Stage2GameOver()
    {
        Stage2over.SetActive(true);
        Over = true;
    }
}
