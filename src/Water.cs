using UnityEngine;

// 5스테이지 물: 높이는 transform.localScale.x
public class Water : MonoBehaviour
{
    public bool fillWater;              // Yes로 물이 차는 중이면 true, 그동안 Yes와 No를 막는다

    private float fillStep = 0.25f;     // WATER 이벤트 한 번에 오르는 높이
    private float fillSpeed = 0.25f;    // 1초에 오르는 높이
    private float drainSpeed = 0.2f;    // No를 누르고 있을 때 1초에 내려가는 높이
    private float maxLevel = 1f;        // 여기까지 차면 게임오버
    private float target;               // 차오를 높이

    GameManager gm;

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.WATER, OnEvent);
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
        target = transform.localScale.x;
    }

    public void OnEvent(EVENT_TYPE Event_Type, GameObject Param = null)
    {
        if (Event_Type == EVENT_TYPE.WATER)
        {
            target = Mathf.Clamp(target + fillStep, 0, maxLevel);
        }
    }

    void Update()
    {
        Vector3 scale = transform.localScale;
        if (scale.x < target)
        {
            // 물이 차오른다
            scale.x = Mathf.Clamp(scale.x + fillSpeed * Time.deltaTime, 0, target);
            transform.localScale = scale;

            if (scale.x >= target)
            {
                // 다 차오르면 버튼을 다시 누를 수 있다
                fillWater = false;
                if (scale.x >= maxLevel)
                {
                    gm.IsGameOver = true;
                }
            }
        }
    }

    // No를 누르고 있는 동안 매 프레임 호출: 물을 조금씩 뺀다
    public void DownWaterLevel()
    {
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Clamp(scale.x - drainSpeed * Time.deltaTime, 0, maxLevel);
        transform.localScale = scale;
        target = scale.x;
    }
}
