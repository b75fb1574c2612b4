using UnityEngine;

//클리어까지 2분 걸리게 만들려고 함.
public class Stage2Clear : MonoBehaviour
{
    public AudioClip stage2Clear;

    private AudioSource Stage2clear;

    public static Stage2Clear instance;

    public float ClearTime = 0;

    GameManager gm;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
        Stage2clear = GetComponent<AudioSource>();
        Stage2clear.volume = 0.4f;
    }
    // Update is called once per frame
    void Update()
    {
        // The stage clears after a little over 120 seconds of scaled time; pausing with timeScale
        // 0 stops the count.
        if (ClearTime <= 120.0f)
        {
            ClearTime += Time.deltaTime;
        }
        else
        {
            Play2SClearSound();
            // 게임 클리어 신호
            ClearTime = 0;
            StopAllCoroutines();
            gm.IsClear = true;
        }
    }

    private void Play2SClearSound()
    {
        Stage2clear.PlayOneShot(stage2Clear);
    }
}
