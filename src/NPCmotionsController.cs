using System.Collections;
using UnityEngine;

public class NPCmotionsController : MonoBehaviour
{
    private Animator anim;      // Animator
    private Shutter shutter;    // Curtain
    private Water water;        // Rising water
    public bool flag;    // Check whether when the correct answer is entered or not

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.CORRECT, OnEvent);   // Event for correct input
        
        shutter = FindObjectOfType<Shutter>().GetComponent<Shutter>();
        anim = GetComponent<Animator>();    
        water = GameObject.Find("Water").GetComponent<Water>();
    }

    void Update()
    {
        // The Q key does the same as NpcButton without a button press.
        if (Input.GetKeyDown(KeyCode.Q))     // Test key
        {
            // If the curtain is not lowered, lower it first then turn on the event again
            if (shutter.FTime > 0f)
            {
                shutter.IsRised = false;
            }
            else
            {
                EventManager.Instance.PostNotification(EVENT_TYPE.CORRECT, null);      // Turn on the correct answer event for the player
            }
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type, GameObject Param = null)
    {
        if (Event_Type == EVENT_TYPE.CORRECT)
        {
            Debug.Log("Player Answered Correctly.");        // Notify correct answer
            anim.SetBool("isCorrect", true);     // The boolean value in the animation controller is true with the value passed over                       

            // Every CORRECT event starts its own coroutine, so two quick answers post WATER twice.
            StartCoroutine(NPCCoroutine());
        }
    }
    
    public void NpcButton()     // Used by a button
    {
        // If the curtain is not lowered, lower it first then turn on the event again
        if (shutter.FTime > 0f)
        {
            shutter.IsRised = false;
        }
        else
        {
            EventManager.Instance.PostNotification(EVENT_TYPE.CORRECT, null);      // Turn on the correct answer event for the player
        }
    }

    // After 0.8 seconds, put down the arm, and after another 0.8 seconds, call the event to start the water rising
    private IEnumerator NPCCoroutine()
    {
        yield return new WaitForSeconds(0.8f);     
        anim.SetBool("isCorrect", false);

        yield return new WaitForSeconds(0.8f);
        // Turn on the levels and water events
        flag = true;
        EventManager.Instance.PostNotification(EVENT_TYPE.WATER, null);
        
        Debug.Log("WATER");
    }
}
