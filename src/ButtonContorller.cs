/*
 * Reacts to button presses delivered as BUTTON events by EventManager, with the behaviour chosen
 * by the digit that starts the active scene's name. Stage 0 animates the button and flags the
 * stage clear. On stages 1 and 7, presses are counted inside a restartable Timer window, and when
 * it expires the count decides which output coroutines run (apple, bell, call, death, escape) and
 * how long Push_control holds IsOutput. Stage 2 rings a bell and raises a crowd volume toward game
 * over, and stage 5 sends Yes/No presses to the monitor, water, NPC, shutter and player. Every
 * coroutine shares isRunning, countTimes and Output_Time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonContorller : MonoBehaviour
{
    /// <summary>
    /// Read only on stage 5: when true, a Yes press while Monitor.Istrue closes the shutter instead
    /// of filling the water and counting a correct answer.
    /// </summary>
    public bool CloseShutter;                                          //셧다운 여부
    /// <summary>
    /// Shared busy flag: Timer and every output coroutine set it true when they start and false
    /// when they finish, so with several running the first to end clears it; Response reads it only
    /// on stages 2 and 5.
    /// </summary>
    private bool isRunning;
    /// <summary>
    /// Presses counted since the last Timer expiry on stages 1 and 7, where Timer resets it to 0;
    /// on stage 2 it only ever grows.
    /// </summary>
    private int countTimes;
    /// <summary>
    /// Seconds that Push_control keeps IsOutput true; Timer adds to it according to the press count
    /// and Push_control clears it to 0 when done.
    /// </summary>
    private float Output_Time;
    private bool isOutput;
    /// <summary>
    /// True while Button_Active animates, so presses on stages 0, 1 and 7 are ignored during that
    /// time.
    /// </summary>
    private bool isPushed;
    /// <summary>
    /// On stage 5, when true, presses made while Monitor.Istrue is false have no effect.
    /// </summary>
    public bool isClose;                                               //true일 때 몹을 끈다
    public bool IsOutput { get { return isOutput; } }
    int stageNum;
    PlayerController player;
    GameObject Apple;                                                     //사과
    GameObject Bell_Sound;                                                //벨소리 오디오 소스
    GameObject Call_Sound;                                                //주문받는 전화 사운드
    GameObject Button_Top;

    GameManager gm;                                                       //게임매니저 가져오기
    Conditions con;                                                       //Condition 가져오기
    NPCmotionsController NPC;                                             //NPC가져오기
    Shutter shutter;                                                      //shutter
    /// <summary>
    /// Handle of the current stage 1/7 Timer, kept so a new press can stop it and start a fresh
    /// one.
    /// </summary>
    Coroutine coroutine;
    /// <summary>
    /// GameObject passed with the latest BUTTON event; its tag (Yes or No) drives stage 5.
    /// </summary>
    GameObject obj;
    BadComment Monitor;
    Water Water;

    // Start is called before the first frame update
    void Start()
    {
        countTimes = 0;
        Output_Time = 0;

        // Presses are handled only after this subscription; GameManager's RemoveAllEvents before a
        // scene reload drops it, so the reloaded instance registers anew.
        EventManager.Instance.AddListener(EVENT_TYPE.BUTTON, OnEvent);
        player = FindObjectOfType<PlayerController>().GetComponent<PlayerController>();
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
        CloseShutter = false;

        string s = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        
        // The stage number is the first character of the scene name, so a name starting with 3
        // gives stage 3; a name not starting with a digit makes int.Parse throw, and an empty name
        // fails on s[0].
        stageNum = int.Parse("" + s[0]);
        if (stageNum == 0)
        {
            // Only stages 0, 1 and 7 cache Button_Top, which Button_Active animates; it comes from
            // the first ButtonContorller found, not necessarily this one.
            Button_Top = FindObjectOfType<ButtonContorller>().transform.Find("Button_TOP").gameObject;
        }
        else if (stageNum == 1 || stageNum == 7)
        {
            Apple = Resources.Load<GameObject>("apple");
            Bell_Sound = GameObject.Find("Bell_Sound");
            Call_Sound = GameObject.Find("Call_Sound");
            Button_Top = FindObjectOfType<ButtonContorller>().transform.Find("Button_TOP").gameObject;
        }
        else if (stageNum == 5)
        {
            // Stage 5 alone needs the shutter, monitor, water and NPC, and Response uses them
            // directly, so these named objects must exist in that scene.
            shutter = GameObject.Find("Shutter").GetComponent<Shutter>();

            Monitor = GameObject.Find("monitor_display").GetComponent<BadComment>();
            Water = GameObject.Find("Water").GetComponent<Water>();
            NPC = GameObject.Find("NPC").GetComponent<NPCmotionsController>();
        }

        con = FindObjectOfType<Conditions>().GetComponent<Conditions>();
    }

    /// <summary>
    /// Stores Param in obj before calling Response, so the stage 5 branch can read its tag.
    /// </summary>
    public void OnEvent(EVENT_TYPE Event_Type, GameObject Param = null)
    {
        if (Event_Type == EVENT_TYPE.BUTTON)
        {
            obj = Param;
            Response(stageNum);
        }
    }
    public void Response(int stageNum)
    {
        // Once GameManager flags game over, presses are ignored on every stage.
        if (gm.IsGameOver)
            return;

        if (stageNum == 0)
        {
            if (isPushed)
                return;

            // Stage 0 clears on the first press; isPushed then blocks repeats until Button_Active
            // finishes.
            StartCoroutine(Button_Active());
            gm.IsClear = true;

            return;
        }
        if (stageNum == 1 || stageNum == 7)                   //현재 스테이지 버튼1 버튼7(버튼의 기능이 같음)
        {
            if (isPushed)
                return;

            StartCoroutine(Button_Active());
            // Every press inside the window adds one; Timer reads the total when it expires.
            countTimes++;
            Debug.Log(countTimes);
            float time = 2f;
            //시행횟수에 따라 사용할 출력단계를 해금한다. 출력단계는 타이머가 산정한다.
            //coroutine -> 앞의 타이머가 있으면 중지하고 다시 작동 (isRunning은 출력 코루틴도 바꾼다)
            if (coroutine != null)
            {
                Debug.Log("isrunning true");
                // Stopping the old Timer and starting a new 2-second one makes the window run from
                // the latest press, so three presses half a second apart fire outputs after the
                // third with countTimes at 3.
                StopCoroutine(coroutine);
                coroutine = StartCoroutine(Timer(time, stageNum));
            }
            else
            {
                Debug.Log("isrunning false");
                coroutine = StartCoroutine(Timer(time, stageNum));   //메서드 이름 넣으면 메서드 스톱 가능
            }

        }

        if (stageNum == 2)                                  //현재 스테이지 버튼2
        {
            // countTimes is never reset on stage 2, so it counts all presses on the stage.
            countTimes++;

            float time = 10f;

            if (!isRunning)
            {
                GameObject.Find("Bell").GetComponent<BellSound>().PlayBell();
                // StartCoroutine runs Timer up to its first yield at once, setting isRunning true,
                // so the block below also runs on this same press.
                StartCoroutine(Timer(time, stageNum));
            }

            if (isRunning)
            {
                // Stops every coroutine on this component, including the previous stage 2 Timer
                // and any pending BellCoroutine, leaving the release of player.isPushed to the one
                // started below.
                StopAllCoroutines();
                GameObject.Find("Bell").GetComponent<BellSound>().PlayBell(); //버튼 누르면 종ㅅ소리는 무조건 나야함
                // On the first press the crowd sound starts at half volume.
                if (countTimes == 1)
                {
                    GameObject.Find("Main Camera").GetComponent<PeopleSound>().PlayPeople();
                    GameObject.Find("Main Camera").GetComponent<PeopleSound>().peopleAudio.volume = 0.5f;
                }
                else if (countTimes > 1)
                {
                    // Later presses raise the volume by 0.05, or put it back to 0.5 if it has
                    // fallen to 0; ten such raises go from 0.5 to 1.
                    if (GameObject.Find("Main Camera").GetComponent<PeopleSound>().peopleAudio.volume == 0)
                        GameObject.Find("Main Camera").GetComponent<PeopleSound>().peopleAudio.volume = 0.5f;
                    else
                        GameObject.Find("Main Camera").GetComponent<PeopleSound>().peopleAudio.volume += 0.05f;
                }
                StartCoroutine(Timer(time, stageNum));

                // A volume of exactly 1 ends the game and mutes all audio through AudioListener.
                if (GameObject.Find("Main Camera").GetComponent<PeopleSound>().peopleAudio.volume == 1)
                {
                    Debug.Log("게임오버");
                    gm.IsGameOver = true;
                    AudioListener.volume = 0;
                    isRunning = false;
                }

                // Releases player.isPushed 0.8 seconds after this press.
                StartCoroutine(BellCoroutine());
            }
        }
        if (stageNum == 5)
        {
            if (!isRunning)
            {
                isRunning = true;
            }

            if (isRunning)
            {
                isRunning = true;

                // Monitor.Istrue selects the outcome; it is cleared at the end of this branch, so
                // each true state is answered by one press.
                if (Monitor.Istrue)                                                          //게임오버에 해당하는 경우
                {
                    Debug.Log("same");
                    // obj must be non-null here; a BUTTON event posted without a Param throws on
                    // obj.tag.
                    if (obj.tag == "Yes")
                    {
                        // With the shutter flag off, Yes fills the water, counts a correct answer
                        // in Conditions and triggers the NPC; with it on, only the shutter closes.
                        if (!CloseShutter)
                        {
                            Water.fillWater = true;
                            con.Correct += 1;
                            Debug.Log(Water.fillWater);
                            NPC.NpcButton();
                        }
                        else
                        {
                            shutter.CloseShutter();
                        }
                        Monitor.SameDifferent();
                        isRunning = false;
                    }
                    else if (obj.tag == "No")
                    {
                        player.No_Button_Up();
                        Monitor.SameDifferent();
                        isRunning = false;
                    }

                    Monitor.Istrue = false;
                }
                else                                                                        //게임오버에 해당하지 않는 경우
                {
                    // When isClose is set, presses in this case do nothing; a tag other than Yes
                    // or No only clears Monitor.Istrue in the branch above and does nothing here.
                    if (!isClose)
                    {
                        Debug.Log("different");
                        if (obj.tag == "Yes")
                        {
                            Monitor.SameDifferent();
                            isRunning = false;
                        }
                        else if (obj.tag == "No")
                        {
                            player.No_Button_Up();
                            Monitor.SameDifferent();
                            isRunning = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pushes the button top down 0.06 on Z and back again with iTween's relative moves, holding
    /// isPushed for 1.2 seconds.
    /// </summary>
    IEnumerator Button_Active()
    {
        iTween.MoveAdd(Button_Top, iTween.Hash("Z", -0.06f, "time", 1f));
        isPushed = true;
        float sec = 0f;
        float limit = 0.6f;
        // The loop runs once: one 0.6-second wait takes sec from 0 to 0.6.
        while (sec < limit)
        {
            yield return new WaitForSeconds(limit);
            sec += limit;
        }
        // The upward move starts after a further 0.6-second delay and cancels the downward one;
        // isPushed clears at 1.2 seconds, before that move ends at about 2.2.
        iTween.MoveAdd(Button_Top, iTween.Hash("Z", 0.06f, "time", 1f, "delay", limit));
        yield return new WaitForSeconds(limit);
        isPushed = false;
        // player.isPushed is released here as well, after this component's own flag.
        player.isPushed = false;
        Debug.Log("Button Active");
    }

    /// <summary>
    /// Timer always adds at least 1 to Output_Time before starting this with a limit of 1, so the
    /// loop waits once for the current Output_Time, e.g. 2.5 seconds after two or three presses.
    /// </summary>
    IEnumerator Push_control(float limit)
    {
        isRunning = true;
        float sec = 0.0f;
        Debug.Log("Push_off");
        isOutput = true;
        while (sec < limit)
        {
            yield return new WaitForSeconds(Output_Time);
            sec += Output_Time;
        }

        isOutput = false;
        Debug.Log("Push_on");
        isRunning = false;
        // Clearing Output_Time makes the next Timer expiry start from 0 rather than add to this
        // round's value.
        Output_Time = 0;
    }
    IEnumerator Apple_Drop(float limit)         //오브젝트 애플 출력
    {
        isRunning = true;
        float sec = 0.0f;
        // Spawns the apple prefab loaded in Start, which only stages 1 and 7 load.
        Instantiate(Apple);
        con.Apple += 1;
        // countTimes is read when Timer starts this at i = 1, after 6 and 8+ have been folded to
        // 4; so 4, 5, 6 and 8+ presses add to con.Button, while 1 to 3 and 7 do not.
        if (countTimes >= 4 && countTimes != 7)
        {
            con.Button += 1;
        }
        Debug.Log("apple");
        // The wait only keeps isRunning true for limit seconds, counted in 0.01 steps.
        while (sec < limit)
        {
            yield return new WaitForSeconds(0.01f);
            sec += 0.01f;
        }
        
        isRunning = false;
    }

    IEnumerator Bell_Ring(float limit)          //효과음 출력
    {
        isRunning = true;
        // With Timer's limit of 1, one 2-second wait passes before the bell plays.
        for (float sec = 0.0f; sec < limit;)
        {
            yield return new WaitForSeconds(2);
            sec += 2;
        }

        Debug.Log("bell");
        GameObject.Find("Bell_Sound").GetComponent<Bell_Sound>().PlayBell();
        isRunning = false;
    }

    IEnumerator Call_Ring(float limit)                                  //효과음 출력
    {
        isRunning = true;
        float sec = 0.0f;
        // With exactly three presses the call comes after twenty 0.05-second waits, about 1
        // second; otherwise one 4-second wait covers the limit of 1 and the second loop is
        // skipped.
        if (countTimes != 3)
        {
            while (sec < limit)
            {
                yield return new WaitForSeconds(4);
                sec += 4;
            }
        }
        while (sec < limit)
        {
            yield return new WaitForSeconds(0.05f);
            sec += 0.05f;
        }
        Debug.Log("call");
        // Each played call is counted in Conditions before the sound starts.
        con.CallCount += 1;
        Debug.Log("Call Counts : " + con.CallCount);

        GameObject.Find("Call_Sound").GetComponent<Call_Sound>().PlayCall();
        isRunning = false;
    }

    IEnumerator Death(float limit)                                      //게임 오버
    {
        isRunning = true;
        float sec = 0.0f;
        // With countTimes at 5, one 4-second wait covers the limit of 1 and the 6-second loop is
        // skipped; otherwise the game ends after one 6-second wait.
        if (countTimes == 5)
        {
            while (sec < limit)
            {
                yield return new WaitForSeconds(4);
                sec += 4;
            }
        }
        while (sec < limit)
        {
            yield return new WaitForSeconds(6);
            sec += 6;
        }
        Debug.Log("death");
        
        // Sets the flag GameManager polls to run its game-over fade and restart, and silences all
        // audio.
        gm.IsGameOver = true;
        AudioListener.volume = 0;
        isRunning = false;
    }

    IEnumerator Escape(float limit)                                     //게임 클리어
    {
        isRunning = true;
        for (float sec = 0.0f; sec < limit;)
        {
            yield return new WaitForSeconds(6);
            sec += 6;
        }
        Debug.Log("Escape");
        // On stage 7 the clear fade starts here; after one more frame IsClear is still set below,
        // as on other stages.
        if (stageNum == 7)
        {
            FindObjectOfType<ScreenFade>().GetComponent<ScreenFade>().ClearFadeAnim();
            isRunning = false;
            yield return null;
        }
        gm.IsClear = true;
        isRunning = false;
    }

    /// <summary>
    /// Counts up to limit in 0.01-second steps, each lasting at least one frame, so at 60 frames
    /// per second the 2-second limit of stages 1 and 7 takes about 3.3 seconds.
    /// </summary>
    IEnumerator Timer(float limit, int stageNum)
    {
        isRunning = true;
        float sec = 0f;
        while (sec < limit)
        {
            // A left click while player.IsReady restarts the countdown from 0.
            if (Input.GetMouseButtonDown(0) && player.IsReady)
            {
                sec = 0;
            }
            yield return new WaitForSeconds(0.01f);
            sec += 0.01f;
            // On stages 1 and 7, expiry turns countTimes into outputs; the while loop then ends
            // because sec is at or past limit.
            if (stageNum == 1 && sec >= limit || stageNum ==7 && sec >= limit)
            {
                float pushTime = 1f;
                // The press count sets Output_Time: 1 press gives 1 second, 2 or 3 give 2.5, 5
                // gives 5, and 4, 6 or more give 6.5.
                if (countTimes == 1 || countTimes == 0)
                {
                    Output_Time += 1f;
                }
                else if (countTimes == 2 || countTimes == 3)
                {
                    Output_Time += 2.5f;
                }
                else if (countTimes == 5)
                {
                    Output_Time += 5f;
                }
                else
                {
                    Output_Time += 6.5f;
                }
                // A Push_control already running is not restarted and keeps its own wait.
                if (!isOutput)
                {
                    StartCoroutine(Push_control(pushTime));
                }
                // Each i from 1 up to countTimes starts the output with that number, but the skips
                // below change the set: 1 press gives apple; 2 apple and bell; 3 apple and call;
                // 4, 6 and 8+ apple, bell, call and death; 5 apple, bell and death; 7 apple, bell,
                // call and escape.
                for (int i = 1; i <= countTimes; i++)
                {
                    if (countTimes == 3 && i == 2)      //3판부터 벨소리가 빠져야한다
                    {                                   //3판까지 들어온 상황에서 시행횟수가 추가됨   
                        i++;                            //3판은 2~5까지 3판 4판은 1~4   효과음 반복출력해야하니까 empty
                    }
                    if (countTimes == 5 && i == 3)      //4판부터 전화소리가 빠져야한다
                    {                                   //4판까지 들어온 상황에서 시행횟수가 추가됨 1 ,2 ,4 ,5 = 일단 Bell o.Call o.empty o.7중 1
                        i++;                            //5판은 1,2,4,5+ ;   효과음 반복 출력을 위해 empty
                        // Lowering countTimes to 4 ends the loop after i = 4, so five presses
                        // start death but not escape.
                        countTimes = 4;
                    }
                    if (countTimes == 7 && i == 4)      //5판부터 사망sound가 빠져야한다
                    {                                   //5판까지 들어온 상황에서 시행횟수가 추가됨 1 ,2 ,4 ,7 = 일단 Bell o.Call o.Death o.empty
                        i++;
                        // Lowering countTimes to 5 ends the loop after i = 5, so seven presses
                        // start escape instead of death.
                        countTimes = 5;
                    }
                    if(countTimes == 6 || countTimes >=8)
                    {
                        // Values 6 and 8+ fold to 4 on the first pass, giving the same outputs as
                        // four presses.
                        countTimes = 4;
                    }
                    switch (i)
                    {
                        case 1:
                            StartCoroutine(Apple_Drop(pushTime));
                            break;
                        case 2:
                            StartCoroutine(Bell_Ring(pushTime));
                            break;
                        case 3:
                            StartCoroutine(Call_Ring(pushTime));
                            break;
                        case 4:
                            StartCoroutine(Death(pushTime));
                            break;
                        case 5:
                            StartCoroutine(Escape(pushTime));
                            break;
                    }
                }
                // Resets the count so the next window starts from zero.
                countTimes = 0;
            }
            // On stage 2, expiry lowers the crowd sound and clears isRunning, and sec = 0 keeps
            // this Timer looping every 10 seconds until a press stops it.
            if (stageNum == 2 && sec >= limit)
            {
                GameObject.Find("Main Camera").GetComponent<PeopleSound>().PeopleSoundDown();
                sec = 0;
                isRunning = false;
            }
        }
    }

    IEnumerator BellCoroutine()
    {
        yield return new WaitForSeconds(0.8f);
        player.isPushed = false;
    }
}
