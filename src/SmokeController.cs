/*
 * Drives a smoke particle system and a warning sound from keypad results. Each RESPONSE event
 * reads KeypadController.FailCount and escalates, and a CORRECT event stops the particles. Several
 * objects can carry this script, and their tags ("first", "second", "main") decide which failure
 * count starts each one. Update keeps the warning at volume 0.05, or silent when the UI
 * effect-sound switch is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmokeController : MonoBehaviour
{
    private AudioClip WarningSound;
    private AudioSource WarningAudio;

    private ParticleSystem ps;
    KeypadController kc;
    GameManager gm;
    UIManager Um;

    private void Start()
    {
        WarningSound = Resources.Load("Audio/3.BehindMirror/EffectSound Warning2", typeof(AudioClip)) as AudioClip;
        // The AudioSource is added at runtime rather than taken from the object.
        WarningAudio = gameObject.AddComponent<AudioSource>();
        WarningAudio.loop = false;
        WarningAudio.volume = 0.05f;

        ps = GetComponent<ParticleSystem>();

        kc = FindObjectOfType<KeypadController>().GetComponent<KeypadController>();
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
        Um = FindObjectOfType<UIManager>().GetComponent<UIManager>();

        EventManager.Instance.AddListener(EVENT_TYPE.RESPONSE, OnEvent);
        EventManager.Instance.AddListener(EVENT_TYPE.CORRECT, OnEvent);
    }

    public void OnEvent(EVENT_TYPE Event_Type, GameObject Param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.RESPONSE:
                Debug.Log("FailCount : " + kc.FailCount);

                Response(kc.FailCount);
                break;
            case EVENT_TYPE.CORRECT:
                ps.Stop();
                break;
        }
    }

    private void Update()
    {
        if(Um.EffectSoundStop)
        {
            WarningAudio.volume = 0;
        }
        else
        {
            WarningAudio.volume = 0.05f;
        }
    }

    private void Response(int count)
    {
        // main is a handle to the system's main module, so setting startSpeed on it changes the
        // live particle system.
        var main = ps.main; // ParticleSystem이 가진 속성 접근
        // A count of 0 does nothing, and counts above 3 match no branch.
        if (count == 0)
        {
            return;
        }
        else if (count == 1)
        {
            // radio의 연기 먼저 재생
            if (transform.tag == "first")
            {
                ps.Play();
            }


            if (transform.tag == "main")
            {
                // 속도를 조금 올려준다.
                main.startSpeed = 1f;
                // On the first failure the main smoke's speed becomes 1, but it starts only after
                // MakeSmoke's 10 s wait.
                StartCoroutine("MakeSmoke");
            }

            // The isPlaying check keeps a new failure from restarting a warning that is still
            // sounding.
            if(!WarningAudio.isPlaying)
            {
                WarningAudio.clip = WarningSound;
                WarningAudio.Play();
            }
        }
        else if (count == 2)
        {
            if (transform.tag == "second")
            {
                ps.Play();
            }

            // On the second failure the main smoke's start speed becomes 3 after SpeedUp's 5 s
            // wait.
            if (transform.tag == "main")
            {
                // 속도 다시 원상복구
                StartCoroutine("SpeedUp", main);
            }

            if (!WarningAudio.isPlaying)
            {
                WarningAudio.clip = WarningSound;
                WarningAudio.Play();
            }
        }

        else if (count == 3)
        {
            // The third failure sets speed 6 on every object with this script, whatever its tag.
            main.startSpeed = 6f;

            if (!WarningAudio.isPlaying)
            {
                WarningAudio.clip = WarningSound;
                WarningAudio.Play();
            }
        }
    }

    IEnumerator MakeSmoke()
    {
        yield return new WaitForSeconds(10);

        ps.Play();
    }

    IEnumerator SpeedUp(ParticleSystem.MainModule main)
    {
        yield return new WaitForSeconds(5);

        main.startSpeed = 3f;
    }
}
