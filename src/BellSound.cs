using UnityEngine;


   //핸드폰 벨소리
public class BellSound : MonoBehaviour
{
    public AudioClip bellSound;

    private AudioSource bellAoudio;

    public static BellSound instance;

    /// <summary>
    /// Unity calls Awake when the object is loaded, so instance is the first bell in the scene.
    /// </summary>
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        bellAoudio = GetComponent<AudioSource>();
        bellAoudio.volume = 0.3f;
    }

    public void PlayBell()
    {
        // PlayOneShot lets overlapping rings layer on top of each other instead of cutting off.
        bellAoudio.PlayOneShot(bellSound);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
