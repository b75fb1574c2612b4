using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Ending Scene의 스크롤을 만들기 위한 클래스
/// </summary>
public class Credit : MonoBehaviour
{
    private Transform Pos;

    public int stageNum;

    GameManager gm;

    private void Awake()
    {
        gm = GameObject.FindObjectOfType<GameManager>().GetComponent<GameManager>();

        string name = SceneManager.GetActiveScene().name;
        stageNum = int.Parse(name[0].ToString());
        Debug.Log(stageNum);
    }

    // Start is called before the first frame update
    void Start()
    {
        // noname의 Component 중 Pos 변수에 Transform을 받는다.
        Pos = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        // The credits move up until the object's world y passes 51, and from then on the clear
        // flag is set every frame.
        if (Pos.position.y <= 51)
        {
            // 스크롤 업
            Pos.Translate(new Vector3(0, 0, 2f * -Time.deltaTime));
        }
        else if (Pos.position.y > 51)
        {
            GoNextStage();
        }
    }

    void GoNextStage()
    {
        gm.IsClear = true;
    }
}
