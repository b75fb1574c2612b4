using UnityEngine;

public class Call_Sound : MonoBehaviour
{
    public AudioClip CallSound;

    private AudioSource CallAoudio;

    public static Call_Sound instance;

    /// <summary>
    /// Unity calls Awake when the object is loaded, so instance is the first call sound in the scene.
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
        CallAoudio = GetComponent<AudioSource>();
    }

    public void PlayCall()
    {
        // The volume set on the source in the scene applies here unchanged.
        CallAoudio.PlayOneShot(CallSound);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
