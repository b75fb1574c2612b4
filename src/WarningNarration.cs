/*
 * Plays three warning narration clips in sequence, each revealing its subtitle object under
 * UI/Narration, then loads the next scene in build order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WarningNarration : MonoBehaviour
{
    AudioClip[] clips = new AudioClip[3];
    AudioSource source;
    GameObject sub;
    // Start is called before the first frame update
    void Start()
    {
        // Starting the coroutine before source and clips are set works because it waits 2 seconds
        // before using them.
        StartCoroutine(NarrateInfo());
        source = GetComponent<AudioSource>();

        clips[0] = Resources.Load("Audio/Narration/Warn36", typeof(AudioClip)) as AudioClip;
        clips[1] = Resources.Load("Audio/Narration/Warn37", typeof(AudioClip)) as AudioClip;
        clips[2] = Resources.Load("Audio/Narration/Warn38", typeof(AudioClip)) as AudioClip;
    }

    IEnumerator NarrateInfo()
    {
        yield return new WaitForSeconds(2);
        {
            // Transform.Find also finds inactive children, so the subtitles can start hidden;
            // earlier subtitles are not turned off.
            sub = GameObject.Find("UI").transform.Find("Narration").transform.Find("Subtitle").gameObject;
            sub.SetActive(true);
            source.clip = clips[0];
            source.Play();

            yield return new WaitForSeconds(5);

            sub = GameObject.Find("UI").transform.Find("Narration").transform.Find("Subtitle (1)").gameObject;
            sub.SetActive(true);
            source.clip = clips[1];
            source.Play();

            yield return new WaitForSeconds(8);

            sub = GameObject.Find("UI").transform.Find("Narration").transform.Find("Subtitle (2)").gameObject;
            sub.SetActive(true);
            source.clip = clips[2];
            source.Play();

            // Clips start at 2, 7 and 15 seconds, and the scene changes at 24.
            yield return new WaitForSeconds(9);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
