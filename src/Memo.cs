/*
 * Shows an enlarged memo image when a MEMO event names one of the scene's memo cubes, and shrinks
 * it away on a later mouse click. Start pairs each cube with its UI image in a dictionary.
 * Response grows the image with iTween, and the tween's Control callback sets isLooking once the
 * grow ends. Update then waits for a click and shrinks the image, and Delay hides it and hands
 * control back to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Memo : MonoBehaviour
{
    [SerializeField]
    private bool isLooking;

    private Dictionary<GameObject, GameObject> memoPairs = new Dictionary<GameObject, GameObject>();

    GameObject imgObj;
    PlayerController player;//플레이어 제거하는데 사용

    //이동이 가능한지 확인
    [SerializeField]
    private bool isMoving = false;

    int stageNum;

    bool isPush;

    public bool IsLooking   // read-only
    {
        get { return isLooking; }
    }
    public bool IsMoving    // read-only
    {
        get { return isMoving; }
    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.MEMO, OnEvent);
        player = FindObjectOfType<PlayerController>().GetComponent<PlayerController>();

        GameObject cube;
        GameObject memo;

        // Memo 초기화
        string name = SceneManager.GetActiveScene().name;
        stageNum = int.Parse(name[0].ToString());

        // i runs from 1 to 26; for i = 12 the cube is memo12/Cube and its image is
        // UI/Memo/memo012, so two-digit numbers still get the "0" prefix.
        for (int i = 1; i < 27; i++)
        {
            string findCube = "memo" + i.ToString();
            string findMemo = "memo0" + i.ToString();

            cube = FindObjectOfType<Memo>().transform.Find(findCube).transform.Find("Cube").gameObject;
            memo = GameObject.Find("UI").transform.Find("Memo").transform.Find(findMemo).gameObject;

            memoPairs.Add(cube, memo);
            memo.SetActive(false);
        }
    }

    void Update()
    {
        // isLooking turns true only after the grow tween completes, so clicks during the opening
        // animation are ignored; isPush lets one click start only one shrink.
        if (isPush && isLooking && Input.GetMouseButtonDown(0))
        {
            isPush = false;

            iTween.ScaleAdd(imgObj, iTween.Hash("x", -4f,
                                "y", -4f,
                                "time", 1f,
                                "delay", 0.8f)
                                );
            StartCoroutine("Delay", imgObj);
        }
    }


    public void OnEvent(EVENT_TYPE Event_Type, GameObject Param = null)
    {
        if(Event_Type == EVENT_TYPE.MEMO)
        {
            imgObj = Param;
            Response(stageNum, Param);
        }
    }

    public void Response(int stageNum, GameObject Param)
    {
        if (!isLooking)
        {
            isMoving = true;
            player.isPushed = true;
            isPush = true;

            // The lookup throws KeyNotFoundException if Param is not one of the paired cubes.
            imgObj = memoPairs[Param];
            imgObj.SetActive(true);

            iTween.ScaleAdd(imgObj, iTween.Hash("x", 4f,
                                    "y", 4f,
                                    "time", 1f,
                                    "delay", 0.8f,
                                    "oncomplete", "Control",
                                    "oncompletetarget", this.gameObject,
                                    "easetype", iTween.EaseType.easeInOutSine)
                                    );
        }
    }

    void Control()
    {
        isLooking = true;
    }

    IEnumerator Delay(GameObject obj)
    {
        yield return new WaitForSeconds(1.1f);
        obj.transform.localScale = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(1.1f);
        obj.SetActive(false);

        // Clearing these flags lets the next MEMO event open another image and gives the player
        // back control.
        isMoving = false;
        isLooking = false;
        player.isPushed = false;
        player.IsReady = false;
    }
}
