using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Conditions : MonoBehaviour
{
    private bool enter;             // Stage4 - Player Enter the room
    [SerializeField] private float playTime;       // Playtime variable
    [SerializeField] private int deathCount;       // Deathcount variable
    private int mirror;             // Stage2 - The variable whether the player meet the mirror
    private int apple;              // The variable whether the player picks up the apple
    private int button;             // Stage2 - The variable whether the player wants to commce
    private int callCount;          // Stage2 - The variable whether the player calls the phone
    private bool done;              // Flag
    private bool clearFlag;         // Stage4 - Cleared in 5 mins
    private int gameOverFlag;       // Stage1 - Death Count
    private int gas;                // Stage1 - The count try to open the gas
    [SerializeField] private int flag;           // Stage3 - Flag for Stage3
    private int curStage;           // Stage Number
    [SerializeField] private int curDeath;       // Current Death Count
    private int kfc;                // Stage4 - Keypad
    private int correct;            // Stage5 - Correct
    int stageNum;                   // Sub variable stage number
    private GameManager gm;         // Game Manager COmponent
    private ScreenFade fade;        // ScreenFade Component
    private KeypadController kc;    // Keypad Controller Component   
    public int color;               // Stage4 - When the player enters the wrong keypad input, the background becomes gray
    
    // Guide the player by checking the player's action
    // Check Point method, remember the score for each stage so the talks does not repeat & checking the many different conditions

    public int DeathCount { get => deathCount; set => deathCount = value; }     
    public int Mirror { get => mirror; set => mirror = value; }         
    public int Apple { get => apple; set => apple = value; }            
    public int Button { get => button; set => button = value; }         
    public int CallCount { get => callCount; set => callCount = value; }
    public int Gas { get => gas; set => gas = value; }                  
    public int CurDeath { get => curDeath; set => curDeath = value; }   
    public int Kfc { get => kfc; set => kfc = value; }                  
    public int Correct { get => correct; set => correct = value; }      
    public float PlayTime { get => playTime; } 
    public bool Enter { get => enter; set => enter = value; }           // Stage4 - If the player enters the room, turns on

    /// <summary>
    /// The stage number comes from the scene name's first digit here so UpdateInfo can tell a stage
    /// change from a restart of the same stage.
    /// </summary>
    private void Awake()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        curStage = int.Parse(sceneName[0].ToString());       // Get current stage number

        playTime = 0.0f;    // Playtime initialize
    }

    /// <summary>
    /// Must run before Update does anything useful: gm is set only here, and stages other than 0
    /// read gm every frame.
    /// </summary>
    public void UpdateInfo(int stage)
    {
        stageNum = stage;   // Stage number is set
        // done is cleared on each call, so one-time narrations such as clear or death lines can
        // play again after each restart.
        done = false;       // Flag is initialized
        
        // Moving from one stage to another stage, direct link, restart. In this cases, the death count is initialized.
        if (curStage != stageNum)
        {
            // curDeath resets only when the stage number changes; restarting the same stage keeps
            // it, which the stage 4 and 5 death narrations rely on.
            curDeath = 0;
            curStage = stageNum;
        }

        // GameManager is loaded
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
        if (gm == null)
        {
            Debug.Log("ERROR :: There isn't any GameManager Script!");
        }

        // In the case of Stage 3, KeypadController script is loaded
        if (stageNum == 3)
        {
            // kc is loaded only for stage 3, the only branch that reads FailCount.
            kc = FindObjectOfType<KeypadController>().GetComponent<KeypadController>();
        }
    }

    void Update()
    {
        playTime += Time.deltaTime;     // Time elapsed per second

        // Guide the player for specific conditions per stage

        // Stage0
        if (stageNum == 0)
        {
            // Hint narration once the stage time reaches 60 seconds
            if (gm.StageTime >= 60f && gm.StageTime < 61f) 
            {
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 1);
            }
        }
        // Stage1 and Stage7
        else if (stageNum == 1 || stageNum == 7)
        {
            // Meeting a friend
            if (mirror == 1)       // Able to trigger only ONCE when the player meets the mirror (1 - trigger, 2 - The player has tried but failed to trigger)
            {
                mirror = 2;        // Once the event is triggered, the value changes so that the narrator's line doesn't play over and over
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 2);
                return;
            }
            // Thinking of cooking something
            else if (apple == 1)   // Able to trigger only ONCE when the player picks up the apple
            {
                apple = 2;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 3);
                // Line 3 is posted now and again a second later through DelayTimer; 4 and 5 below
                // work the same way.
                StartCoroutine(DelayTimer(1f, 3));
                return;
            }
            // Thinking of calling the mother/father
            else if (button == 1) // Able to trigger only ONCE when the player tries to open the communication device
            {
                button = 2;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 4);

                StartCoroutine(DelayTimer(1f, 4));
                return;
            }
            // Calling a friend
            else if (callCount == 5) // Able to trigger only ONCE when the player picks up the phone for the 5th time
            {
                callCount = 6;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 5);

                StartCoroutine(DelayTimer(1f, 5));
                return;
            }

            // When the stage is cleared, the clear talk plays
            if (gm.IsClear && done == false)
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 6);
                return;
            }
        }
        // Stage2
        else if (stageNum == 2)
        {
            if (gm.StageTime >= 30f && gm.StageTime < 31f)          // Narration 7 - 30 passes
            {
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 7);
            }

            if (gm.StageTime >= 60f && gm.StageTime < 61f)          // Narration 8 - 60 passes
            {
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 8);
            }

            if (gm.StageTime >= 90f && gm.StageTime < 91f)          // Narration 9 - 90 passes
            {
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 9);
            }

            if (gm.IsClear && done == false)        // Stage clear
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 10);    // Narration 10
            }
        }
        // Stage3
        else if (stageNum == 3)
        {
            if (gm.IsClear && done == false)        // When the player opens the door and goes into the hall (Just stage clear)
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 15);    // Narration 15
            }

            // The stage 3 lines run in order 11, 12, 13, 14, with flag as the step. Checking them
            // last to first means one frame can raise flag only once.
            if (flag == 3 && gm.StageTime > 120f && gm.StageTime < 121f)           // Narration 14 - 120 passes
            {
                flag += 1;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 14);        // Narration 14
            }

            if (flag == 2 && gm.StageTime > 60f && gm.StageTime < 61f)           // Narration 13 - 60 passes
            {
                flag += 1;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 13);        // Narration 13
            }

            // Needs FailCount to be exactly 1 while flag is 1; if a second failure comes first,
            // line 12 and the later timed lines never play.
            if (flag == 1 && kc.FailCount == 1)     // Narration 12 - !!! When the player inputs something wrong
            {
                flag += 1;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 12);        // Narration 12
            }

            // Line 11 needs a frame with stage time between 0 and 1 second; missing it holds flag
            // at 0 and blocks the rest.
            if (flag == 0 && gm.StageTime > 0 && gm.StageTime < 1f)        // Narration 11 - 0 passes
            {
                flag += 1;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 11);        // Narration 11
            }
        }
        // Stage4
        else if (stageNum == 4)
        {
            if (gm.IsClear && done == false)        // The player opens the door and goes into the corridor (Just stage clear)
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 19);    // Narration 19
            }

            // No guard flag, so line 18 posts every frame during that second.
            if(gm.StageTime > 120f && gm.StageTime < 121f)          // Narration 18 - 120 passes
            {
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 18);    // Narration 18
            }

            if (kfc == 1)                          // Narration 17 - Once from becoming gray
            {
                kfc += 1;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 17);    // Narration 17
            }

            // done is shared with the clear line, so only one of 16 and 19 plays until the next
            // UpdateInfo.
            if (curDeath == 3 && gm.IsGameOver && done == false)                 // Narration 16 - Once from three death
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 16);    // Narration 16
            }
        }
        // Stage5
        else if (stageNum == 5)
        {
            if (clearFlag == true)
            {
                clearFlag = false;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 26);    // Narration 26
            }

            if (correct == 1)                     // Narration 20 - Once from the player enters the answer correctly        
            {
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 20);    // Narration 20
                correct += 1;
            }

            // Each stage 5 death line depends on curDeath being exactly 1 to 4 at game over; from
            // the fifth death on none of them plays.
            if (gm.IsGameOver && curDeath == 1 && done == false)
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 21);    // Narration 21
            }
            if (gm.IsGameOver && curDeath == 2 && done == false)
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 22);    // Narration 22
            }
            if (gm.IsGameOver && curDeath == 3 && done == false)
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 23);    // Narration 23
            }
            if (gm.IsGameOver && curDeath == 4 && done == false)
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 24);    // Narration 24
            }
            if (gm.IsClear && done == false)
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 25);    // Narration 25
            }
        }
        // Stage8
        else if (stageNum == 8)
        {
            if (enter == true && done == false) // Narration 34
            {
                done = true;
                EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 34);
                // Line 35 follows 30 seconds after 34; the coroutine still runs if the stage ends
                // first.
                StartCoroutine(DelayTimer(30f, 35));
            }
        }

        // Used in stage4's ending condition
        // The variable flag changes when the player outside the stage in 5 minutes
        if (stageNum == 4)
        {
            // playTime is counted since Awake, not per stage, so the 300-second limit covers all
            // time since this object was made; only stage 5 reads clearFlag.
            if (gm.IsClear && playTime <= 300)
            {
                clearFlag = true;
            }
        }

        // The moment when the stage ends due to many death counts, an event is turned on
        // Cumulative counts

        if (gm.IsGameOver && deathCount == 10 && gameOverFlag == 0)
        {
            gameOverFlag++;
            // gm.Seconds is set for each milestone except the one at 50, which leaves the earlier
            // value.
            gm.Seconds = 6f;
            EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 27);
        }
        else if (gm.IsGameOver && deathCount == 20 && gameOverFlag == 1)
        {
            gameOverFlag++;
            gm.Seconds = 15f;
            EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 28);
        }
        else if (gm.IsGameOver && deathCount == 30 && gameOverFlag == 2)
        {
            gameOverFlag++;
            gm.Seconds = 6f;
            EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 29);
        }
        else if (gm.IsGameOver && deathCount == 44 && gameOverFlag == 3)
        {
            gameOverFlag++;
            gm.Seconds = 6f;
            EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 30);
        }
        else if (gm.IsGameOver && deathCount == 50 && gameOverFlag == 4)
        {
            gameOverFlag++;
            EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 31);
        }
        else if (gm.IsGameOver && deathCount == 100 && gameOverFlag == 5)
        {
            gameOverFlag++;
            gm.Seconds = 7f;
            EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 32);
        }
       
        // Play the specific talks when the playtime hit the number
        if (playTime >= 1800f && playTime < 1801f)          // After 30m
        {
            EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, 33);
        }
    }

    // Delay playing the talk the number of times the seconds
    private IEnumerator DelayTimer(float seconds, int key)
    {
        yield return new WaitForSeconds(seconds);
        EventManager.Instance.PostNarration(EVENT_TYPE.NARRATE, key);
        yield return null;
    }
}
