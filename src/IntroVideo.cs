/*
 * Plays the Main intro clip, then, half a second after its length has passed, switches to the Root
 * video with a "Press Any Key" prompt. Any key held while Root plays loads the next scene in build
 * order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using TMPro;

public class IntroVideo : MonoBehaviour
{
    VideoPlayer Main;
    VideoPlayer Root;
    TextMeshProUGUI text;

    float PlayTime;

    private void Awake()
    {
        Main = GameObject.Find("Main").GetComponent<VideoPlayer>();
        Root = GameObject.Find("Root").GetComponent<VideoPlayer>();
        text = GameObject.Find("Text").GetComponent<TextMeshProUGUI>();
    }
    void Start()
    {
        PlayTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        PlayTime += Time.deltaTime;

        if (PlayTime >= Main.clip.length + 0.5)
        {
            Root.Play();
            Main.Stop();
            text.SetText("Press Any Key");
        }
        if (Root.isPlaying && Input.anyKey)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
