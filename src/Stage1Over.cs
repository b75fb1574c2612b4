/*
 * After Stage1GameOver shows the game-over panel, Update counts about 3 s of frame time, then
 * restores full listener volume, hides the panel and loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Stage1Over : MonoBehaviour
{
    public GameObject Stage1over;

    private float waitTime = 0;
    public bool Over = false;

    // Start is called before the first frame update
    void Start()
    {
        Stage1over.SetActive(false);
    }

    public void Update()
    {
        if(Over == true)
        {
            if (waitTime >= 3.0f)
            {
                // Over is cleared before the load so this branch runs only once.
                Over = false;
                AudioListener.volume = 1;
                Stage1over.SetActive(false);
                SceneManager.LoadScene(1);
            }
            waitTime += Time.deltaTime;
        }
    }

    public void Stage1GameOver()
    {
        Stage1over.SetActive(true);
        Over = true;
    }

}
