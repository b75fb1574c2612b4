using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 5스테이지 모니터: 댓글을 하나씩 띄운다. 순서는 매번 같다.
public class BadComment : MonoBehaviour
{
    public bool Istrue;                     // 지금 댓글이 "same" 댓글인지
    public Sprite[] sameComments;           // "same" 댓글 이미지
    public Sprite[] differentComments;      // "different" 댓글 이미지

    private Image display;
    private System.Random order = new System.Random(3);

    void Start()
    {
        display = GetComponent<Image>();
        ShowComment();
    }

    // 다음 댓글로 넘어간다
    public void SameDifferent()
    {
        StartCoroutine(NextComment());
    }

    IEnumerator NextComment()
    {
        // 대답한 댓글이 사라지고 1초 뒤에 다음 댓글
        display.enabled = false;
        yield return new WaitForSeconds(1f);
        ShowComment();
    }

    void ShowComment()
    {
        Istrue = order.Next(2) == 0;
        Sprite[] comments = Istrue ? sameComments : differentComments;
        display.sprite = comments[order.Next(comments.Length)];
        display.enabled = true;
    }
}
