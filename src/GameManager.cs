/*
 * Owns the stage's game-over, clear and pause state, which other components set through its
 * properties and which Update polls every frame. Start parses the stage number from the first
 * character of the scene name and hands it to Conditions and Narration. Update handles debug keys,
 * the Escape pause toggle and the game-over and clear sequences; a game over ends with a key press
 * reloading the same scene, while a clear drops all events and coroutines as the clear fade plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private bool isGameOver;
    private bool isClear;
    [SerializeField]
    private float stageTime;
    /// <summary>
    /// Delay before a key press can restart after game over; 7 unless set through Seconds.
    /// </summary>
    private float seconds = 7f;
    private bool isPausing;
    int stageNum;
    bool mode;

    PlayerController pc;
    UIManager ui;
    ScreenFade fade;
    Conditions con;
    Narration nar;

    public bool IsGameOver { get => isGameOver; set => isGameOver = value; }
    public bool IsClear { get => isClear; set => isClear = value; }
    public float StageTime { get => stageTime; }
    public float Seconds { set => seconds = value; }
    public bool IsPausing { get => isPausing; set => isPausing = value; }

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;                          //마우스 커서를 중앙으로 고정한다
        Cursor.visible = false;                                        //마우스 커서가 보이지 않도록 설정한다

        isGameOver = false;
        isClear = false;
        isPausing = false;

        pc = FindObjectOfType<PlayerController>().GetComponent<PlayerController>();
        ui = FindObjectOfType<UIManager>().GetComponent<UIManager>();
        fade = FindObjectOfType<ScreenFade>().GetComponent<ScreenFade>();
        mode = false;

        string s = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        stageNum = int.Parse("" + s[0]);
        con = FindObjectOfType<Conditions>().GetComponent<Conditions>();
        con.UpdateInfo(stageNum);
        nar = FindObjectOfType<Narration>().GetComponent<Narration>();
        nar.UpdateInfo(stageNum);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F7))
        {
            IsClear = true;
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            isGameOver = true;
        }
        if (Input.GetKeyDown(KeyCode.F12))
        {
            mode = !mode;
            if (mode)
            {
                Debug.Log(mode);
                ui.ChangeMode(mode);
            }
            else
            {
                Debug.Log(mode);
                ui.ChangeMode(mode);
            }
        }

        // Uses scaled time, so it stops counting while paused with timeScale 0.
        stageTime += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!ui.Pause)
            {
                isPausing = true;
                ui.Pause = true;
                // Pause sets pc.IsReady true and resume sets it false, together with the cursor
                // lock and timeScale.
                pc.IsReady = true;
                Cursor.lockState = CursorLockMode.None;
                Time.timeScale = 0;
                Debug.Log("pause");
            }
            else
            {
                isPausing = false;
                ui.Pause = false;
                pc.IsReady = false;
                Cursor.lockState = CursorLockMode.Locked;
                Time.timeScale = 1;
                Debug.Log("resume");
            }
            ui.setPause();
        }

        if (isGameOver)
        {
            fade.GameOverFadeAnim();
            // A new CountSeconds starts on every frame the flag stays set, so once the first delay
            // has passed one finishes each frame and a key press on any later frame restarts.
            StartCoroutine(CountSeconds());
        }

        if (isClear)
        {
            EventManager.Instance.RemoveAllEvents();
            // Runs every frame while cleared; stopping coroutines also cancels pending game-over
            // restarts, so a clear wins if both flags are set.
            StopAllCoroutines();
            fade.ClearFadeAnim();
        }
    }
    IEnumerator CountSeconds()
    {
        yield return new WaitForSeconds(seconds);
        if (Input.anyKeyDown)
        {
            // Clearing the flag first stops further CountSeconds from starting.
            isGameOver = false;
            RestartStage();
            yield return null;
        }
    }
    void RestartStage()
    {
        con.DeathCount += 1;
        if (stageNum == 4 || stageNum == 5)
        {
            con.CurDeath += 1;
        }
        // Clearing listeners before the reload keeps the old scene's handlers from being called;
        // the new scene's components register again in their Start.
        EventManager.Instance.RemoveAllEvents();
        StopAllCoroutines();
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
