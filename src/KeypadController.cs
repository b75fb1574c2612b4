using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KeypadController : MonoBehaviour
{
    private List<string> password = new List<string>();     // Safe Password
    private List<string> input = new List<string>();        // Player Input

    private int failCount = 0;      // Password fail count     
    private int stageNum;           // Stage number

    // Components
    private PlayerController player;
    private TextMeshPro tm;
    private ScreenFade fade;
    private GameManager gm;
    private Conditions con;

    public int FailCount { get => failCount; set { } }     

    // Register a function for the keypad event and load components
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.KEYPAD, OnEvent);
        EventManager.Instance.AddListener(EVENT_TYPE.RESPONSE, OnEvent);

        // Takes the first TextMeshPro in the scene, not one tied to this keypad; the stage 4
        // branch looks up a child named "Input" again if this reference is lost.
        tm = FindObjectOfType<TextMeshPro>().GetComponent<TextMeshPro>();
        fade = FindObjectOfType<ScreenFade>().GetComponent<ScreenFade>();
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();

        string curStage = SceneManager.GetActiveScene().name;
        // The stage number is the first character of the scene name, so scene names must start
        // with one digit; "12_x" gives 1 and a non-digit start throws.
        stageNum = int.Parse(curStage[0].ToString());

        // In the case of stage 3 and stage 8, set a password
        if (stageNum == 3  || stageNum == 8) 
        {
            SetPassword();
        }
        // In the case of stage 4, load the conditions of stage 4 to prepare for special cases
        else if (stageNum == 4)
        {
            // Only stage 4 sets con, and ColdGameOver and HotGameOver write to it, so those two
            // rely on this lookup.
            con = FindObjectOfType<Conditions>().GetComponent<Conditions>();
        }
    }

    private void SetPassword()
    {
        password.Add("6");
        password.Add("1");
        password.Add("3");

        Debug.Log("PW : 613");

        player = FindObjectOfType<PlayerController>();
        // Only stages 3 and 8 set the reach, through SetPassword.
        player.setMaxDistance(4f);
    }

    // Processing by event
    public void OnEvent(EVENT_TYPE Event_Type, GameObject Param)
    {
        if (Event_Type == EVENT_TYPE.KEYPAD)
        {
            // Pass the received button input to the response handler
            Response(stageNum, Param);
        }
        // Erase the wrong input: the texts and the input list
        else if (Event_Type == EVENT_TYPE.RESPONSE)
        {
            input.Clear();
            tm.text = "";
        }
    }

    // Correct answer check & actions
    private void CheckAnswer()
    {
        Debug.Log("CHECK");
        // Wrong answer - increase the fail count
        for (int i = 0; i < password.Count; i++)
        {
            // When the password is different
            if (input[i] != password[i])
            {
                failCount++;    // Increase the fail count by one
                Debug.Log("Fail Count : " + FailCount);

                // Turn on the alarm effect
                EventManager.Instance.PostNotification(EVENT_TYPE.DEAD, null);
                // Event for erase the input texts
                EventManager.Instance.PostNotification(EVENT_TYPE.RESPONSE, null);  

                // Game over if the player fails 3 times
                if (failCount == 3)
                {
                    failCount = 0;
                    gm.IsGameOver = true;
                }
                // The RESPONSE event above has emptied the input list and its text.
                return;
            }
        }

        // In the case of stage 3, clear the stage
        if (stageNum == 3)      
        {
            gm.IsClear = true;
        }
        // In the case of stage 8, make the door open
        else 
        {
            Debug.Log("CORRECT!");
            EventManager.Instance.PostNotification(EVENT_TYPE.CORRECT, null);      // Turn on the light effect
            FindObjectOfType<OpenSafe>().GetComponent<OpenSafe>().OpenDoor();    // Open the door
        }
    }

    // Response to the input values
    public void Response(int stageNum, GameObject Param)
    {
        if (Param == null)
        {
            Debug.Log("The parameter was NULL");
            return;
        }

        // In case of stage 3, in the case of stage 8
        if (stageNum == 3 || stageNum == 8)
        {
            if (Param.name == "C")      // Cancel input value
            {
                if (input.Count == 0)   // 0 input = do nothing
                {
                    return;
                }
                input.RemoveAt(input.Count - 1);    // Remove the input value
                RemoveText();                       // Remove the input text
            }
            else if (Param.name == "E") // Confirm input value
            {
                if (input.Count != 3)   // If not, do nothing
                {
                    return;
                }
                CheckAnswer();
            }
            else
            {
                // Digits over three are dropped; the key uses only the first character of its
                // object name.
                if (input.Count < 3)
                {
                    // Input value insert
                    input.Insert(input.Count, Param.name[0].ToString());

                    // Input text insert
                    tm.text += Param.name[0].ToString() + "    ";
                }
            }
        }
        // In case of stage 4
        else if (stageNum == 4)
        {
            // Stage 4 looks only at the first character, so any key whose name starts with C or E
            // acts as cancel or confirm.
            if (Param.name[0] == 'C')
            {
                if (input.Count == 0)
                {
                    return;
                }
                input.RemoveAt(input.Count - 1);    
                RemoveText();
            }
            else if (Param.name[0] == 'E')      // Confirm Button
            {
                // Based on the confirmed input, it's different depending on the actions the player has done so far.
                if (input.Count == 0)
                {
                    return;
                }
                else if (input.Count == 1)
                {
                    ColdGameOver();
                    return;
                }
                else if (input.Count == 2)
                {
                    // For two entries the first two characters form a number: 3 then 5 gives 35
                    // and clears; under 32 is blue, over 44 is red, 32 to 44 falls through to the
                    // clear below. An equal sign makes no number and reads as 0.
                    int.TryParse(input[0] + input[1], out int number);
                    if (number < 32)
                    {
                        ColdGameOver();
                        return;
                    }
                    if (number > 44)
                    {
                        HotGameOver();
                        return;
                    }
                }
                else if (input.Count == 3)
                {
                    // Three entries only avoid red when the first two make 0, such as 0 0 x, which
                    // gives blue; no three-entry code clears.
                    int.TryParse(input[0] + input[1], out int number);
                    if (number == 0)
                    {
                        ColdGameOver();
                        return;
                    }
                    else
                    {
                        HotGameOver();
                        return;
                    }
                }
                // Reached only by a two-entry number from 32 to 44.
                gm.IsClear = true;  // Stage Clear
            }
            else    // Numbers and Equal signs
            {
                if (input.Count < 3)
                {
                    if (tm == null)     // Because of the object change issue, find again.
                    {
                        tm = transform.Find("Input").GetComponent<TextMeshPro>();
                    }
                    input.Insert(input.Count, Param.name[0].ToString());          // Input Insert

                    tm.text += Param.name[0].ToString() + "    ";       // Text Insert
                }
            }
        }
    }

    // Game over with the blue screen & set the player color to blue
    private void ColdGameOver()
    {
        Sprite colored = Resources.Load("Game_Over_Blue", typeof(Sprite)) as Sprite;
        fade.ChangeImage(colored);
        gm.IsGameOver = true;
        // Removing RESPONSE listeners here stops further clearing of the input text after a stage
        // 4 game over.
        EventManager.Instance.RemoveEvent(EVENT_TYPE.RESPONSE);
        con.color = 2;      // Set player color to blue
    }

    // Game over with the red screen & set the player color to red
    private void HotGameOver()
    {
        Sprite colored = Resources.Load("Game_Over_Red", typeof(Sprite)) as Sprite;
        fade.ChangeImage(colored);
        gm.IsGameOver = true;
        EventManager.Instance.RemoveEvent(EVENT_TYPE.RESPONSE);
        con.color = 1;      // Set player's color to red
    }

        // Remove the text when the player cancels
    private void RemoveText()
    {                               
        // Takes off the last five characters: one digit and its four spaces. Text built another
        // way would lose the wrong characters.
        tm.text = tm.text.Remove(tm.text.Length - 5);
    }
}
