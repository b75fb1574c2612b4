using UnityEngine;

public class Bell_Sound : MonoBehaviour
{
    public AudioClip BellSound;

    private AudioSource BellAoudio;

    public static Bell_Sound instance;

    /// <summary>
    /// Lowercase awake is not a Unity message, so Unity never calls it and instance stays null.
    /// </summary>
    void awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        BellAoudio = GetComponent<AudioSource>();
        BellAoudio.volume = 0.3f;
    }

    public void PlayBell()
    {
        // The clip comes from the inspector; volume 0.3 is set in Start.
        BellAoudio.PlayOneShot(BellSound);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
