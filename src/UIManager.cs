using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    private bool pause = false; // game 정지 option
    private bool playingBGM = true;     //BGM 재생 여부
    private bool playingEffect = true;  //effect Sound 재생 여부

    /// <summary>
    /// These hold what the sound toggles are at this moment; the pause menu sets both to true.
    /// </summary>
    private bool BgmSound;      //BGM 재생 여부
    private bool EffectSound;   //effect Sound 재생 여부

    private GameObject aim;     //crosshair
    private GameObject menu;    //menu창

    [SerializeField]
    private AudioClip[] effectSounds = new AudioClip[10];
    [SerializeField]
    private AudioSource bgm; // BGM 볼륨 조절

    /// <summary>
    /// checkBGM and checkEffect remember the player's own mute choice so it can be restored when
    /// the menu closes.
    /// </summary>
    private bool checkBGM;      //BGM 볼륨 조절 bool값
    private bool checkEffect;   //EffectSound 볼륨 조절 bool값

    private PlayerController pc;
    private GameManager gm;


    public bool Pause
    {
        get { return pause;}
        set { pause = value;}
    }

    // BGM Propery
    public bool BgmSoundStop
    {
        get { return BgmSound; }
        set { BgmSound = value; }
    }
    // EffectSound Property
    public bool EffectSoundStop
    {
        get { return EffectSound; }
        set { EffectSound = value; }
    }

    private void Start()
    {
        gm = GameObject.FindObjectOfType<GameManager>().GetComponent<GameManager>();

        aim = GameObject.Find("UI").transform.Find("Aim").gameObject;
        menu = GameObject.Find("UI").transform.Find("Menu").gameObject;
        
        // Crosshair와 menu UI 여부 체크
        if (aim == null)
        {
            Debug.Log("Aim is NULL");
        }
        if (menu == null)
        {
            Debug.Log("Menu is NULL");
        }

        // 컴포넌트 받기
        pc = FindObjectOfType<PlayerController>().GetComponent<PlayerController>();
        bgm = GameObject.Find("Main Camera").GetComponentInChildren<AudioSource>();
    }

    //Pause를 on하고 Menu창 On, Off를 하는 함수(UI - Menu 버튼 - 클릭)
    public void setPause()
    {
        // Pause must already be set by the caller; this method only applies the state pause holds.
        if (pause)
        {
            aim.SetActive(false);   //UI_Crosshair의 Active = false;
            menu.SetActive(true);   //UI_Menu의 Active = true;

            Cursor.visible = true;  //menu에서는 마우스 커서 활성화
            Cursor.lockState = CursorLockMode.None; //menu에서는 시점 변경 불가능하게

            // Pausing mutes sound for everything that reads BgmSoundStop and EffectSoundStop.
            BgmSound = true;            //Sound 정지
            EffectSound = true;
        }
        else
        {
            Resume();

            //BGM이 재생중이라면 BGM은 재생
            if (checkBGM == false)
            {
                BgmSound = false;
            }
            else
            {
                BgmSound = true;
            }

            if (checkEffect == false)
            {
                EffectSound = false;
            }
            else
            {
                EffectSound = true;
            }
        }
    }

    // Menu에서 Resume 버튼 클릭 시 호출됨
    public void Resume()
    {
        Debug.Log("RESUME");

        gm.IsPausing = false;
        pause = false;
        pc.IsReady = false;
        menu.SetActive(false);
        aim.SetActive(true);
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        // Resume puts timeScale back to 1; pausing is expected to have set it to 0 elsewhere.
        Time.timeScale = 1;
        // Closing the menu gives the player's own sound choices back.
        BgmSound = checkBGM;
        EffectSound = checkEffect;
    }

    // Menu에서 Background Sound 버튼 클릭 시 호출됨(BGM Control)
    public void ControlBGM()
    {
        if (playingBGM)
        {
            //버튼 클릭 시 BackGround_Sound Image off로 변경
            GameObject.Find("BackgroundSound Button").GetComponent<Image>().sprite = Resources.Load("BGM_OFF", typeof(Sprite)) as Sprite;
            // BGM is muted through the volume setting so the track keeps its position.
            bgm.volume = 0;
            checkBGM = true;
            Debug.Log("[Turn off] BGM : volume = "+bgm.volume);
        }
        else
        {
            //버튼 클릭 시 BackGround_Sound Image on 로 변경
            GameObject.Find("BackgroundSound Button").GetComponent<Image>().sprite = Resources.Load("BGM_ON", typeof(Sprite)) as Sprite;
            bgm.volume = 1;
            checkBGM = false;
            Debug.Log("[Turn on] BGM : volume = " + bgm.volume);
        }
        playingBGM = !playingBGM;
    }

    // Menu에서 EffectSound 버튼 클릭 시 호출됨(EffectSound Control)
    public void ControlEffect()
    {
        if (playingEffect)
        {
            //버튼 클릭 시 EffectSound_OFF Image로 변경
            GameObject.Find("EffectSound Button").GetComponent<Image>().sprite = Resources.Load("EffectSound_OFF", typeof(Sprite)) as Sprite;
            // Only the flag changes here; effect sources pick it up when the menu closes.
            checkEffect = true;
            Debug.Log("[Turn off] EFFECT SOUND");
        }
        else
        {
            //버튼 클릭 시 EffectSound_ON Image로 변경
            GameObject.Find("EffectSound Button").GetComponent<Image>().sprite = Resources.Load("EffectSound_ON", typeof(Sprite)) as Sprite;
            checkEffect = false;
            Debug.Log("[Turn on] EFFECT SOUND");
        }
        playingEffect = !playingEffect;
    }

    // 게임 종료 함수
    public void ExitGame()
    {
        Debug.Log("EXIT GAME");
        Application.Quit();
    }

    // 클리어 시 호출되며 UI, Player 모드를 비활성화한다.
    public void ChangeMode(bool state)
    {
        // A child named "CHAR_06" must exist under the player, or this throws.
        GameObject Hand = pc.transform.Find("CHAR_06").gameObject;

        if (state)
        {
            aim.SetActive(false);
            Hand.SetActive(false);
        }
        else
        {
            // Leaving clear mode keeps the crosshair hidden while the menu is open.
            if(pause)
            {
                aim.SetActive(false);
            }
            else
            {
                aim.SetActive(true);
            }

            Hand.SetActive(true);
        }
    }


}
