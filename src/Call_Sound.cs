using UnityEngine;

public class Call_Sound : MonoBehaviour
{
    public AudioClip CallSound;

    private AudioSource CallAoudio;

    public static Call_Sound instance;

    /// <summary>
    /// Unity does not call lowercase awake, so instance is never assigned by this code.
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
