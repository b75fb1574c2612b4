/*
 * Plays numbered narration lines on the player's AudioSource, each pairing a caption from the
 * Subtitles table with a clip from the narration array. Start fills the table and registers
 * OutputNarration for NARRATE events. UpdateInfo must then run for each stage: it binds the
 * caption object, audio source and GameManager, and stores the stage number. OutputNarration picks
 * the line from the key and the stage, shows the caption, plays the clip and starts DelayTimer,
 * which hides the caption and clears isPlaying after a fixed number of seconds. PauseNar toggles
 * the active line, and IsPlaying reports whether one is sounding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Keeps at most one line active at a time. curKey holds the key of the line shown, and isPlaying
/// is true only while its clip is meant to sound. sub.activeSelf stays true from the start of a
/// line until DelayTimer ends it, including while it is paused.
/// </summary>
public class Narration : MonoBehaviour
{
    // players current stage
    private int stageNum;
    // keeps track of narration key
    private int curKey;
    // checks if narration is playing
    private bool isPlaying;
    // set subtitle number
    private Dictionary<int, string> Subtitles
            = new Dictionary<int, string>();

    /// <summary>
    /// Reads true from the moment OutputNarration starts a line until PauseNar pauses it,
    /// DelayTimer ends it, a lower key interrupts it or UpdateInfo resets the stage.
    /// </summary>
    public bool IsPlaying { get { return isPlaying; } }

    // Subtitles GameObject
    private GameObject sub;
    // Subtitles Text
    private TextMeshProUGUI subtitle;

    // Player Audio Source
    private AudioSource aud;
    // Narration clips
    public AudioClip[] narration;

    // Start is called before the first frame update
    private void Start()
    {
        // Dictionary.Add throws on a key that is already present, so the table is emptied before
        // SetList fills keys 1 to 35 again.
        Subtitles.Clear();
        SetList();

        // From here on, NARRATE events reach OutputNarration with their key. That method
        // dereferences sub, aud and gm, so UpdateInfo must have run before the first such event
        // arrives.
        EventManager.Instance.AddSubtitle(EVENT_TYPE.NARRATE, OutputNarration);

        isPlaying = false;
    }

    /// <summary>
    /// Toggles the current line. If it is playing, the clip is paused. A paused line, whose caption
    /// still shows, plays on; with no line nothing happens. aud must already be assigned by
    /// UpdateInfo.
    /// </summary>
    public void PauseNar()
    {
        if (isPlaying)
        {
            // isPlaying goes false so that a second call takes the else branch. sub stays active,
            // and that is what marks the line as paused rather than finished.
            aud.Pause();
            isPlaying = false;
        }
        else if (sub.activeSelf)
        {
            // A caption that is still shown while isPlaying is false means the line was paused
            // above and DelayTimer has not yet hidden it.
            aud.Play();
            isPlaying = true;
        }

        return;
    }

    private GameManager gm;
    /// <summary>
    /// Binds the per-stage objects and resets playback, so call it when a stage loads and before
    /// any narration. The caption object is the child named Narration under the UIManager's
    /// transform, and its text is that object's Subtitle child. The audio source is the one on the
    /// PlayerController's object.
    /// </summary>
    public void UpdateInfo(int stage)
    {
        isPlaying = false;
        sub = FindObjectOfType<UIManager>().transform.Find("Narration")
            .gameObject;
        subtitle = sub.transform.Find("Subtitle")
            .GetComponent<TextMeshProUGUI>();

        aud = FindObjectOfType<PlayerController>()
            .GetComponent<AudioSource>();

        // Hiding the caption and stopping audio here, together with isPlaying = false above,
        // leaves OutputNarration's interrupt check false. The first key of the new stage is
        // therefore not compared with a curKey left over from the last stage.
        sub.SetActive(false);
        aud.Stop();

        // Cancels any DelayTimer still counting from the last stage, so it cannot hide a caption
        // shown after this call.
        StopAllCoroutines();

        // Selects which keys OutputNarration accepts. Stage 0 plays the opening line for any key;
        // stages 1 and 7 take keys 2 to 6; stage 2 takes 7 to 10; stage 3 takes 11 to 15; stage 4
        // takes 16 to 19; stage 5 takes 20 to 25. Keys 26 to 35 are accepted at every stage except
        // 0.
        stageNum = stage;

        // gm is read only for IsPausing in OutputNarration.
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
        if (gm == null)
        {
            Debug.Log("ERROR :: There isn't any GameManager Script!");
        }
    }

    /// <summary>
    /// Handler for NARRATE events. The key selects both the caption, Subtitles[key], and the clip,
    /// narration[key - 1], so the narration array needs at least 35 clips in the same order as the
    /// table. The number passed to DelayTimer sets how long the caption stays up.
    /// </summary>
    public void OutputNarration(EVENT_TYPE Event_Type, int key)
    {
        // While a line is playing or paused, a new key interrupts it only if the key is lower than
        // the current one. An equal or higher key is dropped.
        if (isPlaying || sub.activeSelf)
        {
            // Example: with key 12 active, key 11 stops it and plays in its place, while key 12 or
            // 13 is ignored. A paused line counts as active because its caption is still shown.
            if (curKey <= key)
            {
                return;
            }

            // The current line is torn down before the new one starts. Stopping DelayTimer by name
            // works because every start below also uses the name string.
            aud.Stop();
            isPlaying = false;
            sub.SetActive(false);
            StopCoroutine("DelayTimer");
        }

        // These two checks match the audio source to the game's pause state: a sounding source is
        // paused while the game pauses, and a silent one is unpaused once the game is no longer
        // pausing.
        if (gm.IsPausing && aud.isPlaying)
        {
            aud.Pause();
        }
        if (!gm.IsPausing && !aud.isPlaying)
        {
            aud.UnPause();
        }

        // Unique Subtitle Narration
        // When player first starts Stage1
        if (stageNum == 0)
        {
            // Stage 0 ignores which key arrived. Any key shows caption 1 with the first clip for 5
            // seconds, and the method returns before the other blocks run.
            curKey = key;

            isPlaying = true;
            subtitle.text = Subtitles[1];
            aud.clip = narration[0];

            sub.SetActive(true);
            aud.Play();
            StartCoroutine("DelayTimer", 5.0f);
            return;
        }
        // Mirror
        else if ((stageNum == 1) && !isPlaying || (stageNum == 7) && !isPlaying)
        {
            // isPlaying is always false once the interrupt check has passed, so this branch and
            // the ones below are chosen by stageNum alone. curKey is set before the switch, so it
            // takes the key even when no case matches.
            curKey = key;
            switch (key)
            {
                // Every case follows the same steps: set the caption text, set the clip, show the
                // caption, play, then start DelayTimer with that line's duration in seconds.
                case 2:
                    isPlaying = true;
                    subtitle.text = Subtitles[2];
                    aud.clip = narration[1];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 3:
                    isPlaying = true;
                    subtitle.text = Subtitles[3];
                    aud.clip = narration[2];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 4:
                    isPlaying = true;
                    subtitle.text = Subtitles[4];
                    aud.clip = narration[3];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 6.0f);
                    break;

                case 5:
                    isPlaying = true;
                    subtitle.text = Subtitles[5];
                    aud.clip = narration[4];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 6:
                    isPlaying = true;
                    subtitle.text = Subtitles[6];
                    aud.clip = narration[5];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;
            }
        }
        // Trap_Falling
        else if ((stageNum == 2) && !isPlaying)
        {
            // Stage 2 accepts keys 7 to 10. Any other key falls through to the shared block below,
            // where only keys 26 to 35 play.
            curKey = key;
            switch (key)
            {
                case 7:
                    isPlaying = true;
                    subtitle.text = Subtitles[7];
                    aud.clip = narration[6];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 8:
                    isPlaying = true;
                    subtitle.text = Subtitles[8];
                    aud.clip = narration[7];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 9:
                    isPlaying = true;
                    subtitle.text = Subtitles[9];
                    aud.clip = narration[8];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 10:
                    isPlaying = true;
                    subtitle.text = Subtitles[10];
                    aud.clip = narration[9];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;
            }
        }
        // Pressure Lock
        else if ((stageNum == 3) && !isPlaying)
        {
            // Durations differ per line here: key 12 stays up 8 seconds, key 14 stays 6 and key 15
            // stays 7.
            curKey = key;
            switch (key)
            {
                case 11:
                    isPlaying = true;
                    subtitle.text = Subtitles[11];
                    aud.clip = narration[10];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 12:
                    isPlaying = true;
                    subtitle.text = Subtitles[12];
                    aud.clip = narration[11];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 8.0f);
                    break;

                case 13:
                    isPlaying = true;
                    subtitle.text = Subtitles[13];
                    aud.clip = narration[12];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 14:
                    isPlaying = true;
                    subtitle.text = Subtitles[14];
                    aud.clip = narration[13];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 6.0f);
                    break;

                case 15:
                    isPlaying = true;
                    subtitle.text = Subtitles[15];
                    aud.clip = narration[14];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 7.0f);
                    break;
            }
        }
        // Flower
        else if ((stageNum == 4) && !isPlaying)
        {
            // Key 16 runs 7 seconds and key 17 runs 8; the rest use 5.
            curKey = key;
            switch (key)
            {
                case 16:
                    isPlaying = true;
                    subtitle.text = Subtitles[16];
                    aud.clip = narration[15];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 7.0f);
                    break;

                case 17:
                    isPlaying = true;
                    subtitle.text = Subtitles[17];
                    aud.clip = narration[16];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 8.0f);
                    break;

                case 18:
                    isPlaying = true;
                    subtitle.text = Subtitles[18];
                    aud.clip = narration[17];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 19:
                    isPlaying = true;
                    subtitle.text = Subtitles[19];
                    aud.clip = narration[18];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;
            }
        }
        // Bleeding
        else if ((stageNum == 5) && !isPlaying)
        {
            // All six stage-5 lines use the same 5-second delay.
            curKey = key;
            switch (key)
            {
                case 20:
                    isPlaying = true;
                    subtitle.text = Subtitles[20];
                    aud.clip = narration[19];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 21:
                    isPlaying = true;
                    subtitle.text = Subtitles[21];
                    aud.clip = narration[20];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 22:
                    isPlaying = true;
                    subtitle.text = Subtitles[22];
                    aud.clip = narration[21];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 23:
                    isPlaying = true;
                    subtitle.text = Subtitles[23];
                    aud.clip = narration[22];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 24:
                    isPlaying = true;
                    subtitle.text = Subtitles[24];
                    aud.clip = narration[23];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 25:
                    isPlaying = true;
                    subtitle.text = Subtitles[25];
                    aud.clip = narration[24];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;
            }
        }
        // Evasion
        if (!isPlaying)
        {
            // This block is a separate if, not part of the else chain, so it runs after any stage
            // branch that left nothing playing. Example: key 26 at stage 3 matches no stage-3
            // case, isPlaying is still false, and the line plays here. Key 8 at stage 3 matches
            // nothing in either block, so nothing is shown.
            curKey = key;
            switch (key)
            {
                case 26:
                    isPlaying = true;
                    subtitle.text = Subtitles[26];
                    aud.clip = narration[25];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 27:
                    isPlaying = true;
                    subtitle.text = Subtitles[27];
                    aud.clip = narration[26];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 28:
                    isPlaying = true;
                    subtitle.text = Subtitles[28];
                    aud.clip = narration[27];

                    sub.SetActive(true);
                    aud.Play();
                    // Key 28 keeps its caption for 15 seconds, the longest delay in the method.
                    StartCoroutine("DelayTimer", 15.0f);
                    break;

                case 29:
                    isPlaying = true;
                    subtitle.text = Subtitles[29];
                    aud.clip = narration[28];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 30:
                    isPlaying = true;
                    subtitle.text = Subtitles[30];
                    aud.clip = narration[29];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 6.0f);
                    break;

                case 31:
                    isPlaying = true;
                    subtitle.text = Subtitles[31];
                    aud.clip = narration[30];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 32:
                    isPlaying = true;
                    subtitle.text = Subtitles[32];
                    aud.clip = narration[31];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 6.0f);
                    break;

                case 33:
                    isPlaying = true;
                    subtitle.text = Subtitles[33];
                    aud.clip = narration[32];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 5.0f);
                    break;

                case 34:
                    isPlaying = true;
                    subtitle.text = Subtitles[34];
                    aud.clip = narration[33];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 8.0f);
                    break;

                case 35:
                    isPlaying = true;
                    subtitle.text = Subtitles[35];
                    aud.clip = narration[34];

                    sub.SetActive(true);
                    aud.Play();
                    StartCoroutine("DelayTimer", 7.0f);
                    break;
            }
        }
    }

    /// <summary>
    /// Ends the current line after the given seconds by clearing isPlaying, hiding the caption and
    /// clearing the clip. PauseNar does not stop this wait, so a paused line is still ended when it
    /// runs out.
    /// </summary>
    IEnumerator DelayTimer(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        isPlaying = false;
        sub.SetActive(false);
        aud.clip = null;
        // Also stops every other coroutine running on this component.
        StopAllCoroutines();
        yield return null;
    }

    /// <summary>
    /// Fills captions for keys 1 to 35. Each key k pairs with narration[k - 1] in OutputNarration,
    /// so adding a line means adding both an entry here and a case there.
    /// </summary>
    private void SetList()
    {
        Subtitles.Add(1, "준비운동은 심장에서 먼 곳에서부터 시작하는게 좋다.");
        Subtitles.Add(2, "거울에 비치는건 현실이지만, 거울 뒤에는 다른 세계가 존재한다.");
        Subtitles.Add(3, "땅이 사과에 부딪혔다.");
        Subtitles.Add(4, "비로소 선악과는 떨어졌고, 게임이 시작되었다.");
        Subtitles.Add(5, "당신의 전화가 울리는것이 아니다.");
        Subtitles.Add(6, "모든 죽음의 결과에는 순서가 존재한다.");
        Subtitles.Add(7, "인간은 어둠으로부터 영감을 얻곤 한다.");
        Subtitles.Add(8, "어떤 죽음은 피할 수 없다");
        Subtitles.Add(9, "죽음은 또 다른 삶의 시작이기도하다.");
        Subtitles.Add(10, "죽음은 인간을 피하지 않는다.");
        Subtitles.Add(11, "다른 세계로 오는 문은 그다지 두껍지 않다.");
        Subtitles.Add(12, "ABCDEFG");
        Subtitles.Add(13, "금고의 크기는 숨겨진 비밀의 크기에 비례한다.");
        Subtitles.Add(14, "오랜 시간 컴퓨터 앞에 앉아있었다면 고개를 들어 목운동을 해보자");
        Subtitles.Add(15, "호기심은 태양을 쳐다볼 수 있는 용기를 가져다주기도 한다.");
        Subtitles.Add(16, "무한대에 가까운 숫자중, 인간의 삶은 몇 개의 숫자로 정의된다.");
        Subtitles.Add(17, "대부분의 사람들은 켄터키 후라이드 치킨을 생각하겠지만, 그렇지 않은 사람들도 있다.");
        Subtitles.Add(18, "가끔 0과 O는 헷갈리기도 한다.");
        Subtitles.Add(19, "또, 어떤 죽음은 유예되기도 한다.");
        Subtitles.Add(20, "태풍은 나비의 날개짓에서 시작된다.");
        Subtitles.Add(21, "결과에는 원인이 있다.");
        Subtitles.Add(22, "어떤 경우에도 악플을 정당화될 수 없다.");
        Subtitles.Add(23, "의미없는 행동은 진리를 잃는 행위이다.");
        Subtitles.Add(24, "단순한 유희에서 비롯된 행동이 눈 앞의 진실마저 가려버렸다.");
        Subtitles.Add(25, "거울 뒤에는 많은 비밀이 도사리고 있다.");
        Subtitles.Add(26, "전지하다고 전능한것은 아니다.");
        Subtitles.Add(27, "죽음은 언제나 삶의 주변에 산재해있다.");
        Subtitles.Add(28, "죽음에 허무를 느낀다면 휴식을, 죽음에 슬픔을 느낀다면 위로를, 죽음에 분노를 느낀다면 노력을");
        Subtitles.Add(29, "살아가면서 노력으로도 되지않는게 몇가지 있다.");
        Subtitles.Add(30, "때때로, 실수는 불운이였다고 생각하는게 마음이 편할지도");
        Subtitles.Add(31, "과연, 안식일까?");
        Subtitles.Add(32, "어떤 죽음도 유희의 수단으로 정당화 되어서는 안된다.");
        Subtitles.Add(33, "인내 역시 재능의 일부이다.");
        Subtitles.Add(34, "게임을 플레이해주셔서 감사합니다. 이것은 당신에게 주는 선물입니다.");
        Subtitles.Add(35, "호기심에 충분히 갈증이 가시면, 언제든지 떠나도 좋습니다.");
    }
}
