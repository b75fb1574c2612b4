using UnityEngine;

public class Bell_Sound : MonoBehaviour
{
    public AudioClip BellSound;

    private AudioSource BellAoudio;

    public static Bell_Sound instance;

    /// <summary>
    /// Unity calls Awake when the object is loaded, so instance is the first bell sound in the scene.
    /// </summary>
    void Awake()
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
