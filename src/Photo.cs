/*
 * Shows one of three UI photos (Family, Viking, Yggdrasll) when a PHOTO event arrives, chosen by
 * the tag of the event's object, and closes it on a later click. Start finds the three images
 * under UI/Photo and hides them. Response grows the chosen image by (5, 3) with iTween and marks
 * which one is open. The tween's PhotoControl callback sets isPhoto, so Update starts accepting
 * clicks. A click shrinks the open image, and PhotoDelay then hides it, clears the player's
 * isPushed and IsReady flags and resets isMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Photo : MonoBehaviour
{
    GameObject obj;
    GameObject family;
    GameObject viking;
    GameObject yggdrasll;

    PlayerController player;
    bool isPhoto;
    bool isPush;

    public bool isMove;
    bool isFamily;
    bool isViking;
    bool isYggdrasll;

    int stageNum;

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.PHOTO, OnEvent);
        player = FindObjectOfType<PlayerController>().GetComponent<PlayerController>();

        family = GameObject.Find("UI").transform.Find("Photo").transform.Find("Family").gameObject;
        viking = GameObject.Find("UI").transform.Find("Photo").transform.Find("Viking").gameObject;
        yggdrasll = GameObject.Find("UI").transform.Find("Photo").transform.Find("Yggdrasll").gameObject;

        family.SetActive(false);
        viking.SetActive(false);
        yggdrasll.SetActive(false);

        string name = SceneManager.GetActiveScene().name;
        // stageNum is the scene name's first character read as a digit; a scene named "3..." gives
        // 3, and a name that does not start with a digit makes int.Parse throw.
        stageNum = int.Parse(name[0].ToString());
    }

    void Update()
    {
        // Clicks count only after the grow tween has finished and PhotoControl has set isPhoto;
        // isPush makes one click start only one close.
        if (isPush && isPhoto && Input.GetMouseButtonDown(0))
        {
            isPush = false;

            // The is-flags pick which image to shrink, and each is cleared so the same image is
            // not shrunk twice.
            if(isFamily)
            {
                // Subtracting (5, 3) undoes the (5, 3) added when the photo opened, with the same
                // 0.8 s delay and 1 s duration.
                iTween.ScaleAdd(family, iTween.Hash("x", -5f,
                                "y", -3f,
                                "time", 1f,
                                "delay", 0.8f)
                                );
                StartCoroutine("PhotoDelay", family);
                isFamily = false;
            }

            else if (isViking)
            {
                iTween.ScaleAdd(viking, iTween.Hash("x", -5f,
                                "y", -3f,
                                "time", 1f,
                                "delay", 0.8f)
                                );
                StartCoroutine("PhotoDelay", viking);
                isViking = false;
            }

            else if (isYggdrasll)
            {
                iTween.ScaleAdd(yggdrasll, iTween.Hash("x", -5f,
                                "y", -3f,
                                "time", 1f,
                                "delay", 0.8f)
                                );

                StartCoroutine("PhotoDelay", yggdrasll);
                isYggdrasll = false;
            }
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type, GameObject Param = null)
    {
        if (Event_Type == EVENT_TYPE.PHOTO)
        {
            obj = Param;
            Response(stageNum, Param);
        }
    }

    public void Response(int stageNum, GameObject Param)
    {
        // isPhoto turns true only once the grow tween ends, so this guard covers the fully shown
        // state, not the opening animation.
        if (!isPhoto)
        {
            isMove = true;
            isPush = true;

            // A tag other than these three leaves every image hidden but still sets isMove and
            // isPush.
            if (Param.transform.tag == "Family")
            {
                // 버튼을 누르면 사진이 나온다.
                isFamily = true;
                family.SetActive(true);
                // iTween calls PhotoControl on this game object after the 0.8 s delay and the 1 s
                // grow.
                iTween.ScaleAdd(family, iTween.Hash("x", 5f,
                                                "y", 3f,
                                                "time", 1f,
                                                "delay", 0.8f,
                                                "oncomplete", "PhotoControl",
                                                "oncompletetarget", this.gameObject,
                                                "easetype", iTween.EaseType.easeInOutSine)
                                                );
            }
            else if (Param.transform.tag == "Viking")
            {
                // 버튼을 누르면 사진이 나온다.
                isViking = true;
                viking.SetActive(true);
                iTween.ScaleAdd(viking, iTween.Hash("x", 5f,
                                                "y", 3f,
                                                "time", 1f,
                                                "delay", 0.8f,
                                                "oncomplete", "PhotoControl",
                                                "oncompletetarget", this.gameObject,
                                                "easetype", iTween.EaseType.easeInOutSine)
                                                );
            }
            else if (Param.transform.tag == "Yggdrasll")
            {
                // 버튼을 누르면 사진이 나온다.
                isYggdrasll = true;
                yggdrasll.SetActive(true);
                iTween.ScaleAdd(yggdrasll, iTween.Hash("x", 5f,
                                                "y", 3f,
                                                "time", 1f,
                                                "delay", 0.8f,
                                                "oncomplete", "PhotoControl",
                                                "oncompletetarget", this.gameObject,
                                                "easetype", iTween.EaseType.easeInOutSine)
                                                );
            }
        }
    }

    void PhotoControl()
    {
        isPhoto = true;
    }

    IEnumerator PhotoDelay(GameObject obj)
    {
        yield return new WaitForSeconds(1.1f);
        // isPhoto is cleared 1.1 s after the click, so new PHOTO events are accepted from this
        // point.
        isPhoto = false;
        obj.transform.localScale = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(1.1f);
        obj.SetActive(false);

        // These resets run about 2.2 s after the click, once the image has been hidden.
        player.isPushed = false;
        player.IsReady = false;
        isMove = false;
    }
}
