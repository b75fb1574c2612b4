using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenFade : MonoBehaviour
{
    Image startFade;
    Image gameoverFade;

    // Destination color
    private float start, end;
    private float time;
    private bool isPlaying;

    private int stageNum;

    GameManager gm;
    PlayerController player;
    Animator animator;


    private void Awake()
    {
        player = GameObject.FindObjectOfType<PlayerController>().GetComponent<PlayerController>();
        animator = GameObject.Find("Player").GetComponent<Animator>();
        startFade = transform.Find("StartFade").GetComponent<Image>();
        gameoverFade = transform.Find("GameOverFade").GetComponent<Image>();
        gameoverFade.enabled = false;   // Target a to invisible
        // Runs before stageNum and gm are set; that is fine because the start fade never reaches
        // GoNextStage.
        StartFadeAnim();

        string name = SceneManager.GetActiveScene().name;
        // Only the first character of the scene name is parsed as the stage number, so a name like
        // "7Stage" gives 7; a name not starting with a digit throws here.
        stageNum = int.Parse(name[0].ToString());

        gm = GameObject.FindObjectOfType<GameManager>().GetComponent<GameManager>();
    }

    public void ChangeImage(Sprite img)
    {
        gameoverFade.sprite = img;
    }

    /// <summary>
    ///  Screen Start Fade Animation(Control function)
    /// </summary>
    public void StartFadeAnim()
    {
        // Every fade shares start, end and time, so a second fade is refused while one is running.
        if (isPlaying) return;

        start = 1f;
        end = 0f;
        StartCoroutine(PlayStartFadeIn());
    }

    /// <summary>
    ///  Screen GameOver Fade Animation(Control function)
    /// </summary>
    public void GameOverFadeAnim()
    {
        if (isPlaying) return;
        // The global listener volume is forced back to full before the game-over fade.
        AudioListener.volume = 1;

        start = 0f;
        end = 1f;
        StartCoroutine(PlayGameOverFadeIn(5));
    }

    /// <summary>
    ///  Screen Clear Fade Animation(Control function)
    /// </summary>
    public void ClearFadeAnim()
    {
        // fade 동안 재생되지 않게 막아준다.
        if (isPlaying) return;

        Debug.Log("CLEAR");
        start = 0f;
        end = 1f;
        // Started by name so the float argument is passed through; 7 seconds replaces the default.
        StartCoroutine("PlayClearFadeIn", 7f);
    }

    /// <summary>
    /// Screen Start Fade In(Logic)
    /// Alpha : 255 -> 0
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayStartFadeIn()
    {
        animator.SetBool("isWalking", false);
        animator.SetBool("isReady", false);
        animator.SetBool("isPressing", false);

        //fade가 너무 빨리 되기 때문에 막기
        isPlaying = true;

        // IsReady stays true for the length of the fade and is cleared when the loop ends.
        player.IsReady = true;
        Color fadeColor = startFade.color;  // UI.Image fadeScreen의 컬러를 가져오기
        time = 0f;

        // a가 0에 도달하지 못할 때까지 반복
        while (fadeColor.a > 0f)
        {
            // Dividing by 3 makes the fade last about three seconds; Lerp clamps time at 1, so
            // alpha ends at exactly 0 and the loop exits.
            time += Time.deltaTime / 3;
            fadeColor.a = Mathf.Lerp(start, end, time);
            startFade.color = fadeColor;
            yield return null;  // 제어권을 반환함으로써 Update가 계속 돌 수 있도록 한다.
        }

        player.IsReady = false;

        isPlaying = false;
    }

    /// <summary>
    /// Screen GameOver Fade In(Logic)
    /// Alpha : 0 -> 255
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    IEnumerator PlayGameOverFadeIn(float seconds = 5)
    {
        animator.SetBool("isWalking", false);
        animator.SetBool("isReady", false);
        animator.SetBool("isPressing", false);

        //fade가 너무 빨리 되기 때문에 막기
        isPlaying = true;
        gameoverFade.enabled = true;
        player.IsReady = true;

        Color fadeColor = gameoverFade.color;   // UI.Image fadeScreen의 컬러를 가져오기
        // Alpha is reset to 0 so the fade always starts from clear, whatever colour the image was
        // left with.
        fadeColor.a = 0;                        // a값을 0으로 해준다. -> 투명도가 0이여서, 안 보이게
        time = 0f;

        // a가 1에 도달하지 못할 때까지 반복
        while (fadeColor.a < 1f)
        {
            // With seconds = 5 and a 60 fps frame, each frame adds about 0.0033, so alpha reaches
            // 1 after about 300 frames.
            time += Time.deltaTime / seconds;
            fadeColor.a = Mathf.Lerp(start, end, time);
            gameoverFade.color = fadeColor;
            yield return null;  // 제어권을 반환함으로써 Update가 계속 돌 수 있도록 한다.
        }

        // isPlaying is never cleared here, so after a game over no further fade can start.
        player.IsReady = false;
    }

    /// <summary>
    /// Screen Clear Fade In(Logic)
    /// Alpha : 0 -> 255
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    IEnumerator PlayClearFadeIn(float seconds = 7)
    {
        animator.SetBool("isWalking", false);
        animator.SetBool("isReady", false);
        animator.SetBool("isPressing", false);

        //fade가 너무 빨리 되기 때문에 막기
        isPlaying = true;

        player.IsReady = true;
        // This reuses the start image's colour with alpha 0, so the clear fade covers the screen
        // in the same colour the stage faded in from.
        Color fadeColor = new Color(startFade.color.r, startFade.color.g, startFade.color.b, 0f);  // a값을 0으로 해준다. -> 투명도가 0이여서, 안 보이게
        time = 0f;

        // a가 1에 도달하지 못할 때까지 반복
        while (fadeColor.a < 1f)
        {
            time += Time.deltaTime / seconds;
            fadeColor.a = Mathf.Lerp(start, end, time);
            startFade.color = fadeColor;
            yield return null;  // 제어권을 반환함으로써 Update가 계속 돌 수 있도록 한다.
        }
        player.IsReady = false;

        // 화면 전환
        GoNextStage();
    }

    // Next Stage로 넘어가는 함수
    void GoNextStage()
    {
        // After stage 7, once the clear flag is set, this returns to build index 3 instead of
        // moving on to the next build index.
        if (stageNum == 7 && gm.IsClear == true)
        {
            SceneManager.LoadScene(3);
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
