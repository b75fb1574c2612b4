using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraConversion : MonoBehaviour
{
    public Camera mainCam;
    public Camera cam;

    int count = 0;
    // Start is called before the first frame update
    void Start()
    {
        count = 0;
        EventManager.Instance.AddListener(EVENT_TYPE.DEAD, OnEvent);

        mainCam.enabled = true;
        cam.enabled = false;
    }

    public void OnEvent(EVENT_TYPE Event_Type, GameObject Param)
    {
        
        if(Event_Type == EVENT_TYPE.DEAD)
        {
            // Every DEAD event raises the count; only the second one moves the camera, and the
            // others reuse its last pose.
            count++;
            EnableCam(count);
        }


    }

    public void EnableCam(int count)
    {
        mainCam.enabled = false;

        //시체 보는 카메라 위치 조정
        if(count == 2)
        {
            //싸움 끝나고 바닥에 으스러진 박스를 보여준다.
            cam.transform.SetPositionAndRotation(new Vector3(0, 7, 5), Quaternion.LookRotation(Vector3.back));
        }
        //카메라 시점 이동
        cam.enabled = true;

        StartCoroutine("Timer", cam);
    }

    /// <summary>
    /// After 10 seconds control goes back to the main camera; overlapping deaths each start their
    /// own timer.
    /// </summary>
    IEnumerator Timer(Camera camera)
    {
        yield return new WaitForSeconds(10);
        camera.enabled = false;
        mainCam.enabled = true;
    }
}
