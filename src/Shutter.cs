using UnityEngine;

// 5스테이지 셔터: No를 누르고 있으면 올라가고, NPC 버튼이나 No를 쓴 뒤의 Yes로 내려간다
public class Shutter : MonoBehaviour
{
    public AudioSource ShutterAudio;    // 셔터 소리
    public float FTime;                 // 셔터가 올라간 정도, 0이면 내려가 있다
    public bool IsRised;                // false가 되면 셔터를 내린다

    private bool isClosing;             // CloseShutter로 내리는 중
    private Animator anim;

    void Start()
    {
        ShutterAudio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        // 셔터 내리기
        if (!IsRised && FTime > 0f)
        {
            FTime -= Time.deltaTime;
            anim.SetFloat("OpenSpeed", -1);
            if (!ShutterAudio.isPlaying)
            {
                ShutterAudio.Play();
            }

            if (FTime <= 0f)
            {
                FTime = 0f;
                anim.SetFloat("OpenSpeed", 0);
                ShutterAudio.Stop();

                // NPC 버튼으로 내린 경우, 다 내려가면 정답 이벤트를 다시 켠다
                if (!isClosing)
                {
                    EventManager.Instance.PostNotification(EVENT_TYPE.CORRECT, null);
                }
                isClosing = false;
            }
        }
    }

    // No를 누르고 있는 동안 매 프레임 호출: 셔터를 올린다
    public void CompleteSuttterUp()
    {
        IsRised = true;
        FTime += Time.deltaTime;
        anim.SetFloat("OpenSpeed", 1);
        if (!ShutterAudio.isPlaying)
        {
            ShutterAudio.Play();
        }
    }

    // No를 쓴 뒤의 Yes: 셔터를 닫는다
    public void CloseShutter()
    {
        isClosing = FTime > 0f;
        IsRised = false;
    }
}
