/*
 * Plays a drop clip once, on the first frame after this object collides with something tagged
 * Ground, at volume 0.3, or silent when the UI effect-sound switch is on.
 */
using UnityEngine;

public class Apple_Sound : MonoBehaviour
{
    public AudioClip AppleSound;

    UIManager Um;
    private AudioSource AppleAudio;
    private bool bIsPlay;
    private bool bIsCol;

    void Start()
    {
        AppleAudio = GetComponent<AudioSource>();
        AppleAudio.loop = false;

        Um = FindObjectOfType<UIManager>().GetComponent<UIManager>();

        // The clip assigned in the Inspector is replaced by this Resources asset at Start.
        AppleSound = Resources.Load("Audio/1.ButtonStage/EffectSound AppleDrop2", typeof(AudioClip)) as AudioClip;
    }

    // Update is called once per frame
    void Update()
    {
        // bIsPlay latches after the first play, so later ground hits never replay the clip.
        if (!AppleAudio.isPlaying && bIsCol && !bIsPlay)
        {
            AppleAudio.clip = AppleSound;
            if(Um.EffectSoundStop)
            {
                AppleAudio.volume = 0;
            }
            else
            {
                AppleAudio.volume = 0.3f;
            }
            AppleAudio.Play();
            bIsPlay = true;
        }

    }

    void OnCollisionEnter(Collision Col)
    {
        if (Col.gameObject.tag == "Ground")
        {
            bIsCol = true;
        }
    }
}
