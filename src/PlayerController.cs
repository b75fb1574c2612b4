/*
 * Drives a first-person player through a Rigidbody, using keyboard walking, mouse yaw and camera
 * pitch, footstep, click and music sounds, and clicks on objects found by a ray from the camera.
 * The leading digit of the scene name picks the clips, the scene objects to look up and which
 * click rules Update applies. A successful click locks the player through isReady and starts a
 * coroutine that plays the press animation. The coroutine then calls Interact, which posts an
 * EventManager notification chosen by the hit object's tag and in most stages unlocks the player.
 * Stage 5 adds a timed Yes button and a held No button that drains water and then opens a shutter,
 * with isPushed and isDelayed blocking repeat presses until iTween callbacks clear them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// True while the player is busy with an interaction: Update skips movement, camera and click
    /// handling, and FixedUpdate skips rotation, until something sets it back to false.
    /// </summary>
    public bool IsReady { get => isReady; set => isReady = value; }//플레이어가 상호작용 할수 있는지 

    //카메라 설정
    public Camera cam;

    /// <summary>
    /// Walking speed in units per second, set directly as the Rigidbody velocity rather than
    /// applied as a force.
    /// </summary>
    private float moveSpeed = 5f;
    /// <summary>
    /// Scales the raw mouse axis into degrees; RotateCam uses it once for immediate yaw and again,
    /// multiplied by rotateSpeed, for the physics yaw and the pitch.
    /// </summary>
    private float mouseSpeed = 2.5f;
    /// <summary>
    /// Reach of every interaction ray and of the debug ray, in world units; objects farther than 3
    /// from the camera cannot be clicked.
    /// </summary>
    private float range = 3f;

    /// <summary>
    /// Extra factor on the mouse delta before FixedUpdate applies it: a Mouse X of 1 gives 2.5 × 5
    /// = 12.5 degrees of yaw per physics step.
    /// </summary>
    private float rotateSpeed = 5f;
    /// <summary>
    /// Pitch bound in degrees on both sides; PreformRotation clamps the accumulated pitch to the
    /// range -70 to 70.
    /// </summary>
    private float cameraRotationLimit = 70f;
    /// <summary>
    /// Yaw step stored by RotateCam and consumed by PreformRotation; it only changes in Update, so
    /// FixedUpdate reapplies the same step if it runs several times in one frame.
    /// </summary>
    private Vector3 rotation = Vector3.zero;
    private float maxDistance;
    /// <summary>
    /// Leading digit of the active scene name, parsed once in Start, which selects the clips, the
    /// scene lookups and the click rules.
    /// </summary>
    private int stageNum;

    /// <summary>
    /// Backing field for IsReady; in stage 5 a true value sends Update into the No-button hold
    /// branch instead of movement.
    /// </summary>
    [SerializeField]
    private bool isReady = false;
    /// <summary>
    /// Set when a press begins and blocks the next press; in this class only Interact, for stages
    /// 3, 4 and 8, and CanPushButton clear it.
    /// </summary>
    public bool isPushed;
    /// <summary>
    /// Set once a No press is released, which blocks new No presses and the hold timing until
    /// NoButtinDelay or CanPushButton clears it.
    /// </summary>
    private bool isDelayed;

    /// <summary>
    /// Pitch change requested this frame, the mouse Y axis times both speed factors.
    /// </summary>
    private float cameraRotation;
    /// <summary>
    /// Accumulated camera pitch in degrees, kept within ±cameraRotationLimit.
    /// </summary>
    private float currentCameraRotation;

    /// <summary>
    /// Six footstep clips for the stage surface; Move picks one at random whenever the effect
    /// source is idle.
    /// </summary>
    private AudioClip[] Walk = new AudioClip[6];
    private AudioClip ButtonClick;
    private AudioClip BGMSound;
    /// <summary>
    /// Index of the last chosen footstep clip; it is static, so every PlayerController shares it.
    /// </summary>
    public static int iWalk;

    private AudioSource bgmAudio;
    /// <summary>
    /// One effect source serves both footsteps and button clicks, so a click plays only while it is
    /// idle and a walking key restarts it only after it stops.
    /// </summary>
    private AudioSource audio;

    /// <summary>
    /// Limits the No button click to one play per hold and is cleared when the release handling
    /// resets the press.
    /// </summary>
    bool isSound = false;
    public void setMaxDistance(float value)
    {
        maxDistance = value;  // 최고 속도 값을 외부에서 주입한다.
    }

    Rigidbody rb;
    Animator animator;
    GameObject obj;
    GameObject No;

    /// <summary>
    /// Button is looked up only in stages 1 and 7 and Button_Stage5 only in stage 5; both take
    /// whichever ButtonContorller the scene search returns first.
    /// </summary>
    ButtonContorller Button;
    ButtonContorller Button_Stage5;

    Water isWater;
    Photo photo;
    Memo memo;
    GameObject water;
    Shutter shutter;
    BadComment Monitor;
    GameManager gm;
    UIManager um;

    //5 stage
    GameObject YES_Button_Top;
    GameObject NO_Button_Top;
    GameObject NPC_Button_Top;

    Animator Shutter_Anim;
    bool ChangeImage = false;
    /// <summary>
    /// Seconds the ray has rested on the No button during the current press; it gates draining
    /// after 1 s and tells a tap from a hold at 0.15 s on release.
    /// </summary>
    public float DelayTime = 0f;
    /// <summary>
    /// Seconds the shutter has spent opening while the water is low; nothing in this class resets
    /// it, so it adds up across holds until it reaches 12 and the stage is cleared.
    /// </summary>
    public float Shutter_Open = 0f;
    /// <summary>
    /// Every lookup here is cached once. When a searched object is absent, the chained GetComponent
    /// call throws, and the fields assigned after it stay unset.
    /// </summary>
    void Start()
    {
        //Scene 이름을 이용해 현재 스테이지를 알려주는 변수 설정

        string sceneName = SceneManager.GetActiveScene().name;

        // Only the first character is parsed, so a scene named 5Stage gives stage 5, while a name
        // starting with a letter throws FormatException.
        stageNum = int.Parse(sceneName[0].ToString());

        // Two separate sources let footsteps and clicks play without cutting off the music.
        bgmAudio = gameObject.AddComponent<AudioSource>();
        bgmAudio.loop = true;
        bgmAudio.volume = 0.1f;

        //오디오 초기화
        audio = gameObject.AddComponent<AudioSource>();
        audio.loop = false;
        audio.volume = 0.1f;


        maxDistance = 2.3f;

        if (stageNum == 0) //0스테이지
        {
            Walk[0] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (1)", typeof(AudioClip)) as AudioClip;
            Walk[1] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (2)", typeof(AudioClip)) as AudioClip;
            Walk[2] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (3)", typeof(AudioClip)) as AudioClip;
            Walk[3] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (4)", typeof(AudioClip)) as AudioClip;
            Walk[4] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (5)", typeof(AudioClip)) as AudioClip;
            Walk[5] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (6)", typeof(AudioClip)) as AudioClip;
            ButtonClick = Resources.Load("Audio/0.Player/EffectSound Button1", typeof(AudioClip)) as AudioClip;
        }
        // This chain is separate from the stage 0 check above, so stage 0 also runs the final else
        // branch below, and both load the concrete footsteps and Button1.
        if (stageNum == 1 || stageNum == 7) //1 , 7 스테이지 
        {
            Button = FindObjectOfType<ButtonContorller>().GetComponent<ButtonContorller>();
            Walk[0] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (1)", typeof(AudioClip)) as AudioClip;
            Walk[1] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (2)", typeof(AudioClip)) as AudioClip;
            Walk[2] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (3)", typeof(AudioClip)) as AudioClip;
            Walk[3] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (4)", typeof(AudioClip)) as AudioClip;
            Walk[4] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (5)", typeof(AudioClip)) as AudioClip;
            Walk[5] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (6)", typeof(AudioClip)) as AudioClip;
            ButtonClick = Resources.Load("Audio/0.Player/EffectSound Button1", typeof(AudioClip)) as AudioClip;
        }

        else if (stageNum == 2) // 2스테이지
        {
            Walk[0] = Resources.Load("Audio/0.Player/EffectSound Walk3(wood) (1)", typeof(AudioClip)) as AudioClip;
            Walk[1] = Resources.Load("Audio/0.Player/EffectSound Walk3(wood) (2)", typeof(AudioClip)) as AudioClip;
            Walk[2] = Resources.Load("Audio/0.Player/EffectSound Walk3(wood) (3)", typeof(AudioClip)) as AudioClip;
            Walk[3] = Resources.Load("Audio/0.Player/EffectSound Walk3(wood) (4)", typeof(AudioClip)) as AudioClip;
            Walk[4] = Resources.Load("Audio/0.Player/EffectSound Walk3(wood) (5)", typeof(AudioClip)) as AudioClip;
            Walk[5] = Resources.Load("Audio/0.Player/EffectSound Walk3(wood) (6)", typeof(AudioClip)) as AudioClip;
            
            BGMSound = Resources.Load("Audio/BGM/2,4StageBgm", typeof(AudioClip)) as AudioClip;

            // Update rewrites both volumes every frame with the same stage 2 values, so these only
            // matter before the first Update.
            audio.volume = 1f;
            bgmAudio.volume = 0.5f;

            // Interact checks these two in stage 2 before releasing the player.
            photo = FindObjectOfType<Photo>().GetComponent<Photo>();
            memo = FindObjectOfType<Memo>().GetComponent<Memo>();

        }

        else if (stageNum == 3 || stageNum == 8) //3,8 스테이지
        {
            Walk[0] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (1)", typeof(AudioClip)) as AudioClip;
            Walk[1] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (2)", typeof(AudioClip)) as AudioClip;
            Walk[2] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (3)", typeof(AudioClip)) as AudioClip;
            Walk[3] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (4)", typeof(AudioClip)) as AudioClip;
            Walk[4] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (5)", typeof(AudioClip)) as AudioClip;
            Walk[5] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (6)", typeof(AudioClip)) as AudioClip;
            ButtonClick = Resources.Load("Audio/0.Player/EffectSound Button2", typeof(AudioClip)) as AudioClip;

        }
        else if (stageNum == 4) //4 스테이지
        {
            Walk[0] = Resources.Load("Audio/0.Player/EffectSound Walk3(metal) (1)", typeof(AudioClip)) as AudioClip;
            Walk[1] = Resources.Load("Audio/0.Player/EffectSound Walk3(metal) (2)", typeof(AudioClip)) as AudioClip;
            Walk[2] = Resources.Load("Audio/0.Player/EffectSound Walk3(metal) (3)", typeof(AudioClip)) as AudioClip;
            Walk[3] = Resources.Load("Audio/0.Player/EffectSound Walk3(metal) (4)", typeof(AudioClip)) as AudioClip;
            Walk[4] = Resources.Load("Audio/0.Player/EffectSound Walk3(metal) (5)", typeof(AudioClip)) as AudioClip;
            Walk[5] = Resources.Load("Audio/0.Player/EffectSound Walk3(metal) (6)", typeof(AudioClip)) as AudioClip;
            ButtonClick = Resources.Load("Audio/0.Player/EffectSound Button2", typeof(AudioClip)) as AudioClip;
            BGMSound = Resources.Load("Audio/BGM/2,4StageBgm", typeof(AudioClip)) as AudioClip;
        }

        else if (stageNum == 5)     //5 stage
        {
            Walk[0] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (1)", typeof(AudioClip)) as AudioClip;
            Walk[1] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (2)", typeof(AudioClip)) as AudioClip;
            Walk[2] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (3)", typeof(AudioClip)) as AudioClip;
            Walk[3] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (4)", typeof(AudioClip)) as AudioClip;
            Walk[4] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (5)", typeof(AudioClip)) as AudioClip;
            Walk[5] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (6)", typeof(AudioClip)) as AudioClip;
            ButtonClick = Resources.Load("Audio/0.Player/EffectSound Button1", typeof(AudioClip)) as AudioClip;
            water = GameObject.Find("Water");
            isWater = GameObject.Find("Water").GetComponent<Water>();
            // The No-hold release stops this Animator's OpenSpeed and the Shutter component's
            // audio.
            Shutter_Anim = GameObject.Find("Shutter").GetComponent<Animator>();
            shutter = GameObject.Find("Shutter").GetComponent<Shutter>();


            Monitor = GameObject.Find("monitor_display").GetComponent<BadComment>();

            Button_Stage5 = FindObjectOfType<ButtonContorller>().GetComponent<ButtonContorller>();

            // iTween moves these tops when Yes or No is pressed.
            YES_Button_Top = GameObject.Find("YES_Button_TOP");
            NO_Button_Top = GameObject.Find("NO_Button_TOP");
            NPC_Button_Top = GameObject.Find("NPC_Button_TOP");

            // Cleared so that Yes and No presses are accepted from the start, since both checks in
            // Update require fillWater to be false.
            isWater.fillWater = false;

        }

        else if (stageNum == 6)
        {
            Walk[0] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (1)", typeof(AudioClip)) as AudioClip;
            Walk[1] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (2)", typeof(AudioClip)) as AudioClip;
            Walk[2] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (3)", typeof(AudioClip)) as AudioClip;
            Walk[3] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (4)", typeof(AudioClip)) as AudioClip;
            Walk[4] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (5)", typeof(AudioClip)) as AudioClip;
            Walk[5] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (6)", typeof(AudioClip)) as AudioClip;
            ButtonClick = Resources.Load("Audio/0.Player/EffectSound Button1", typeof(AudioClip)) as AudioClip;
            // The ending track plays once. With loop off, Update does not restart it after it
            // ends, because the clip already equals BGMSound.
            BGMSound = Resources.Load("Audio/BGM/Ending", typeof(AudioClip)) as AudioClip;
            bgmAudio.loop = false;
        }
        else
        {
            Walk[0] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (1)", typeof(AudioClip)) as AudioClip;
            Walk[1] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (2)", typeof(AudioClip)) as AudioClip;
            Walk[2] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (3)", typeof(AudioClip)) as AudioClip;
            Walk[3] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (4)", typeof(AudioClip)) as AudioClip;
            Walk[4] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (5)", typeof(AudioClip)) as AudioClip;
            Walk[5] = Resources.Load("Audio/0.Player/EffectSound Walk1(concrete) (6)", typeof(AudioClip)) as AudioClip;
            ButtonClick = Resources.Load("Audio/0.Player/EffectSound Button1", typeof(AudioClip)) as AudioClip;
        }

        // UIManager is read every Update for the sound toggles, so every stage needs one.
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
        um = FindObjectOfType<UIManager>().GetComponent<UIManager>();

        rb = GetComponent<Rigidbody>();

        animator = GetComponent<Animator>();

        // Neutral animator state: walkingState -1 means no direction, and Move sets 0 for W, 1 for
        // A, 2 for D and 3 for S.
        animator.SetBool("isWalking", false);
        animator.SetBool("isPressing", false);
        animator.SetInteger("walkingState", -1);

        // Only the first object with the Interactable tag is fetched, and only for the log line;
        // clicks are decided by raycast.
        obj = GameObject.FindGameObjectWithTag("Interactable");
        if (obj != null) Debug.Log("Interactable object name : " + obj.name);
    }

    /// <summary>
    /// Order matters here: volumes come first, then, while unlocked, look and move, then clicks, so
    /// a click that locks the player still zeroes the velocity Move has just set.
    /// </summary>
    void Update()
    {
        Debug.DrawRay(cam.transform.position, cam.transform.forward * range, Color.blue);

        // The volumes follow the sound toggles while the player is busy too, so the pause menu mutes them.
        //배경음악
        if (um.BgmSoundStop) bgmAudio.volume = 0;
        else if (stageNum == 2) bgmAudio.volume = 0.5f;
        else bgmAudio.volume = 0.1f;

        //효과음
        if (um.EffectSoundStop) audio.volume = 0;
        else if (stageNum == 2) audio.volume = 1;
        else audio.volume = 0.2f;

        if (!isReady)
        {
            // Both run only while unlocked, so a click that sets isReady freezes yaw, pitch and
            // walking input from the next frame on.
            RotateCam();
            Move();

            //배경음악 적용
            if (!bgmAudio.isPlaying && bgmAudio.clip != BGMSound)
            {
                // Starts the stage track once. In stages without BGMSound both sides are null, so
                // nothing plays. After a non-looping track ends, the clip already matches, so it
                // is not restarted.
                bgmAudio.clip = BGMSound;
                bgmAudio.Play();
            }

            /*마우스 클릭*/
            if (stageNum == 1 || stageNum == 7)
            {
                // Stages 1 and 7 ignore clicks while Button.IsOutput is true.
                if (Input.GetMouseButtonDown(0)) //Buddon = 1 , Dummy = 7
                {
                    if (!Button.IsOutput)
                    {
                        // Walking stops on any accepted click, even one whose ray misses an
                        // interactable object.
                        animator.SetBool("isWalking", false);
                        animator.SetInteger("walkingState", -1);
                        rb.velocity = Vector3.zero;
                        RaycastHit hit;
                        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range))
                        {
                            // Its parent's tag decides interactability, not the collider's own
                            // tag; a collider without a parent is not interactable.
                            if (hit.transform.parent != null && hit.transform.parent.tag == "Interactable")
                            {
                                if (isPushed == false)
                                {
                                    // For stages 1 and 7 nothing in this class clears isPushed
                                    // afterwards, so a further press needs the public field reset
                                    // elsewhere.
                                    isPushed = true;

                                    // Stages 1, 5 and 7 set the animator's isReady to false at
                                    // this step, while the remaining stages set it to true.
                                    animator.SetBool("isReady", false);

                                    if (!audio.isPlaying)
                                    {
                                        audio.clip = ButtonClick;
                                        audio.Play();
                                    }
                                    animator.SetBool("isPressing", true);


                                    // Locks the player; InteractAnim waits 0.5 s and then Interact
                                    // releases the lock.
                                    isReady = true;
                                    StartCoroutine("InteractAnim");
                                }
                            }
                        }
                    }
                }
            }

            /* 5 Stage */
            else if (stageNum == 5)
            {
                // Stage 5 casts every unlocked frame before reading the mouse, because Yes reacts
                // to a fresh click while No reacts to a held button.
                RaycastHit hit;
                if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range))
                {
                    //마우스 버튼을 누른채로 마우스 클릭
                    if (Input.GetMouseButtonDown(0) && hit.transform.CompareTag("Yes") && !isWater.fillWater)
                    {
                        // Yes needs isPushed clear. Yes_Button_Down sets it, and the iTween chain
                        // clears it through CanPushButton about 2.5 s after the click: 0.5 s wait,
                        // 1 s down, 1 s up.
                        if (isPushed == false)
                        {
                            animator.SetBool("isWalking", false);
                            animator.SetInteger("walkingState", -1);
                            rb.velocity = Vector3.zero;
                            Debug.Log("YesButton");
                            // The click sound plays before the second ray check, so it sounds even
                            // when the target has no Interactable parent.
                            if (!audio.isPlaying)
                            {
                                audio.clip = ButtonClick;
                                audio.Play();
                            }

                            // The ray is cast again so that the parent-tag check uses this frame's
                            // hit; a collider without a parent is not interactable.
                            if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range))
                            {
                                if (hit.transform.parent != null && hit.transform.parent.tag == "Interactable")
                                {
                                    Debug.Log("YesPush");
                                    animator.SetBool("isReady", false);
                
                                    // In stage 5, InteractAnim starts the Yes top's tween at 0.5 s
                                    // and calls Interact at 1.3 s, which unlocks the player while
                                    // the top is still moving.
                                    isReady = true;
                                    StartCoroutine("InteractAnim");
                                }
                            }
                        }
                    }
                    else if (Input.GetMouseButton(0) && hit.transform.CompareTag("No") && !isWater.fillWater && !isDelayed)
                    {
                        // No uses GetMouseButton, so turning onto the No button with the mouse
                        // already held also starts a press.
                        if (isPushed == false)
                        {
                            Debug.Log("NoButton");
                            animator.SetBool("isWalking", false);
                            animator.SetInteger("walkingState", -1);
                            rb.velocity = Vector3.zero;

                            animator.SetBool("isWalking", false);

                            if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range))
                            {
                                if (hit.transform.parent != null && hit.transform.parent.tag == "Interactable")
                                {
                                    Debug.Log("NoPush");
                                    // The player is locked at once, and from the next frame Update
                                    // takes the stage 5 hold branch until the release is handled.
                                    isReady = true;
                                    isPushed = true;

                                    // isSound keeps the click to one play per hold and is cleared
                                    // only when the release finishes.
                                    if (!audio.isPlaying && !isSound)
                                    {
                                        isSound = true;

                                        audio.clip = ButtonClick;
                                        audio.Play();
                                    }
                                    animator.SetBool("isReady", false);
                                    ChangeImage = true;

                                    // InteractAnimNoButton signals the stage 5 ButtonContorller at
                                    // once and lowers the No top 0.8 s later.
                                    StartCoroutine("InteractAnimNoButton");
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (isPushed == false)
                    {
                        animator.SetBool("isWalking", false);
                        animator.SetInteger("walkingState", -1);
                        rb.velocity = Vector3.zero;
                        RaycastHit hit;
                        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range))
                        {
                            if (hit.transform.parent != null && hit.transform.parent.tag == "Interactable")
                            {
                                // In stages 3, 4 and 8 Interact clears isPushed again; in the
                                // other stages handled here nothing in this class does.
                                isPushed = true;

                                if (!audio.isPlaying)
                                {
                                    audio.clip = ButtonClick;
                                    audio.Play();
                                }
                                animator.SetBool("isReady", true);


                                // In stage 2 the lock can outlast Interact, which releases it only
                                // if neither the photo nor the memo is moving.
                                isReady = true;
                                StartCoroutine("InteractAnim");
                            }
                        }
                    }
                }
            }
        }

        /* 모션 끝 다음 동작 수행*/
        else if (stageNum == 5 && isReady)
        {
            // Hold phase of a No press. DelayTime grows on each locked frame the ray rests on No
            // with isDelayed clear, and the mouse button itself is not read here. Example: with
            // the monitor true and the water scale at 0.05, the first second only counts, then
            // DownWaterLevel runs each frame until the scale drops below 0.02.
            if (stageNum == 5)//5번
            {
                RaycastHit hit;
                Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range);

                //마우스 누르고 있기
                if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range) && hit.transform.CompareTag("No") &&
                    !isDelayed)
                {
                    //계속 누르고 있기
                    DelayTime += Time.deltaTime;
                    Debug.Log(DelayTime);
                    //Monitor가 True 일떄
                    if (Monitor.Istrue == true)
                    {
                        //Water의 Transform의 X가 0.02보다 작고 DelayTime이 1sec보다 크다면
                        if (GameObject.Find("Water").transform.localScale.x < 0.02 && DelayTime > 1)
                        {
                            // Once the water is below 0.02 after a hold of more than 1 s, the
                            // shutter opens each frame and Shutter_Open counts those seconds; at
                            // 12 the GameManager is told the stage is clear.
                            shutter.CompleteSuttterUp();
                            Shutter_Open += Time.deltaTime;

                        }
                        //Water의 Transform의 X가 0.02보다 크고 DelayTime이 1sec보다 크거나 같다면
                        else if (GameObject.Find("Water").transform.localScale.x > 0.02 && DelayTime >= 1)
                        {

                            //물이 내려가는 코드
                            water.GetComponent<Water>().DownWaterLevel();

                        }

                    }

                    //Shutter_Open이 12 이상이 되면 게임클리어
                    if (Shutter_Open >= 12)
                    {
                        gm.IsClear = true;
                    }
                }
                else
                {
                    // Looking away from No, or a set isDelayed, ends the frame here, so the
                    // release check below runs only while the ray is still on No, and the player
                    // stays locked meanwhile.
                    return;
                }

                //마우스 떼기
                if (Input.GetMouseButtonUp(0) && hit.transform.CompareTag("No"))
                {
                    // A release under 0.15 s counts as a tap. NoButtinDelay unlocks the player
                    // after 1.6 s and clears isDelayed after 3.4 s.
                    if (DelayTime < 0.15f && !isDelayed)
                    {
                        isDelayed = true;
                        StartCoroutine(NoButtinDelay());
                    }
                    else if (DelayTime > 0.15f && !isDelayed)
                    {
                        // A longer hold ends at once. Interact posts the No event and unlocks the
                        // player, and the shutter sound and animation stop, but isDelayed stays
                        // set until CanPushButton runs after No_Button_Up.
                        animator.SetBool("isPressing", false);
                        animator.SetBool("isReady", false);
                        isDelayed = true;
                        Interact();

                        shutter.ShutterAudio.Stop();
                        Shutter_Anim.SetFloat("OpenSpeed", 0);
                        ChangeImage = false;
                        isSound = false;

                        DelayTime = 0f;
                    }

                }
            }
        }
    }

    /* 회전 */
    void FixedUpdate()
    {
        // The yaw and pitch stored by RotateCam are applied in the physics step, and only while
        // the player is unlocked.
        if (!isReady)
            PreformRotation();
    }

    //Move, Rotation, Shutter, Button
    private void Move()
    {
        // A footstep clip is picked only while the effect source is silent, so a playing click or
        // step is never swapped out; the pick happens on every idle frame, even with no key held.
        if (!audio.isPlaying)
        {
            int backTrace = 0;

            // With int bounds Random.Range excludes the maximum, so the index runs from 0 to 5.
            iWalk = Random.Range(0, Walk.Length);

            if (backTrace != iWalk)
            {
                backTrace = iWalk;
                audio.clip = Walk[backTrace];
            }
            else
            {
                audio.clip = Walk[iWalk];
            }
        }
        //카메라가 정해졌으면
        //카메라가 바라보는 방향을 나의 transfrom으로 설정(캐릭터)
        if (Camera.main == null) return;
        // With no main camera the method has already returned and nothing moves. The body's yaw
        // follows the main camera with pitch and roll zeroed, so forward and right below are
        // horizontal and each velocity set also zeroes vertical speed.
        rb.transform.eulerAngles = new Vector3(0, Camera.main.transform.rotation.eulerAngles.y, 0);
        // Each held key overwrites the velocity and later checks win: with W and S both held S
        // applies, and with A and D both held A applies because it is checked after D.
        if (Input.GetKey(KeyCode.W))
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            animator.SetBool("isWalking", true);
            animator.SetInteger("walkingState", 0);
            rb.velocity = moveSpeed * transform.forward;
        }

        // A key release zeroes the velocity in that frame even if another key is still held; a key
        // checked earlier, such as W, only regains speed on the next frame.
        if (Input.GetKeyUp(KeyCode.W))
        {
            animator.SetBool("isWalking", false);
            animator.SetInteger("walkingState", -1);
            rb.velocity = Vector3.zero;
        }

        if (Input.GetKey(KeyCode.D))
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            animator.SetBool("isWalking", true);
            animator.SetInteger("walkingState", 2);
            rb.velocity = moveSpeed * transform.right;
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            animator.SetBool("isWalking", false);
            animator.SetInteger("walkingState", -1);
            rb.velocity = Vector3.zero;
        }

        if (Input.GetKey(KeyCode.A))
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            animator.SetBool("isWalking", true);
            animator.SetInteger("walkingState", 1);
            rb.velocity = -moveSpeed * transform.right;
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            animator.SetBool("isWalking", false);
            animator.SetInteger("walkingState", -1);
            rb.velocity = Vector3.zero;
        }

        if (Input.GetKey(KeyCode.S))
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            animator.SetBool("isWalking", true);
            animator.SetInteger("walkingState", 3);
            rb.velocity = -moveSpeed * transform.forward;
        }

        if (Input.GetKeyUp(KeyCode.S))
        {
            animator.SetBool("isWalking", false);
            animator.SetInteger("walkingState", -1);
            rb.velocity = Vector3.zero;
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A))
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            animator.SetBool("isWalking", true);
            animator.SetInteger("walkingState", 0);
            // Diagonals add two unit vectors without normalizing, so W+A moves at 5·√2 ≈ 7.07
            // units per second instead of 5.
            rb.velocity = moveSpeed * (-transform.right + transform.forward);
        }

        if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D))
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            animator.SetBool("isWalking", true);
            animator.SetInteger("walkingState", 0);
            rb.velocity = moveSpeed * (transform.right + transform.forward);
        }

        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A))
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            // Backward diagonals still move the body but clear the walking animation flags.
            animator.SetBool("isWalking", false);
            animator.SetInteger("walkingState", -1);
            rb.velocity = moveSpeed * (-transform.right + -transform.forward);
        }

        if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            animator.SetBool("isWalking", false);
            animator.SetInteger("walkingState", -1);
            rb.velocity = moveSpeed * (transform.right + -transform.forward);
        }
    }
    private void RotateCam()
    {
        // A Mouse X of 1 turns the body 2.5 degrees here at once and also stores 12.5 degrees for
        // PreformRotation.
        float yRotation = Input.GetAxis("Mouse X") * mouseSpeed;

        transform.localRotation *= Quaternion.Euler(0, yRotation, 0);

        //회전하기 전의 Quaternion에 회전값을 곱해줌으로써
        //캐릭터의 앞쪽의 방향을 마우스 이동에 맞게 회전해준다.

        float xRotation = Input.GetAxis("Mouse Y") * mouseSpeed;

        rotation = new Vector3(0, yRotation, 0) * rotateSpeed;
        // Pitch is only stored here; PreformRotation applies it.
        cameraRotation = xRotation * rotateSpeed;
    }
    private void PreformRotation()
    {
        // MoveRotation adds the stored yaw step on top of the Rigidbody's current rotation.
        rb.MoveRotation(rb.rotation * Quaternion.Euler(rotation));
        if (cam != null)
        {
            // Subtracting makes upward mouse movement look up. Example: pitch at 65 with a Mouse Y
            // of -1 gives 65 + 12.5 = 77.5, which is clamped to 70.
            currentCameraRotation -= cameraRotation;
            currentCameraRotation = Mathf.Clamp(currentCameraRotation, -cameraRotationLimit, cameraRotationLimit);

            // Only pitch is kept, because the camera's local yaw and roll are written as zero.
            cam.transform.localEulerAngles = new Vector3(currentCameraRotation, 0, 0);
        }
    }

    /// <summary>
    /// Plays the press: it waits 0.5 s (0.8 − 0.3), in stage 5 also lowers the Yes top and waits
    /// 0.8 s more, then calls Interact, which casts the ray again at that moment.
    /// </summary>
    IEnumerator InteractAnim()
    {

        float Update_Delay = 0.8f;

        animator.SetBool("isPressing", true);
        Debug.Log(Update_Delay);
        yield return new WaitForSeconds(Update_Delay - 0.3f);
        if (stageNum == 5)
        {
            Yes_Button_Down();
            yield return new WaitForSeconds(Update_Delay);
        }
        Interact();
        Debug.Log("Interact");
    }

    /// <summary>
    /// Runs at the start of a No press. It sets CloseShutter on the stage 5 ButtonContorller, then
    /// after 0.8 s lowers the No top if the press is still on.
    /// </summary>
    IEnumerator InteractAnimNoButton()
    {
        float Update_Delay = 0.8f;

        animator.SetBool("isPressing", true);
        animator.SetBool("isReady", false);
        Button_Stage5.CloseShutter = true;
        yield return new WaitForSeconds(Update_Delay);
        // isPushed is checked again after the wait. If another path clears it in the meantime, the
        // No button top is not moved down. A release before then has already ended the press
        // (isDelayed), so the player is not locked again.
        if (isPushed == true)
        {
            No_Button_Down();
            if (!isDelayed)
                isReady = true;
        }
        yield return new WaitForSeconds(Update_Delay);
    }
    /// <summary>
    /// Tap path of the No button: at 0.8 s the press animation ends, at 1.6 s Interact posts the
    /// event and unlocks the player, at 2.4 s the hold state is reset, and at 3.4 s isDelayed is
    /// cleared.
    /// </summary>
    IEnumerator NoButtinDelay()
    {
        yield return new WaitForSeconds(0.8f);
        animator.SetBool("isPressing", false);
        animator.SetBool("isReady", false);
        yield return new WaitForSeconds(0.8f);
        Interact();

        yield return new WaitForSeconds(0.8f);

        Shutter_Anim.SetFloat("OpenSpeed", 0);
        ChangeImage = false;
        isSound = false;
        DelayTime = 0f;

        yield return new WaitForSeconds(1.0f);
        isDelayed = false;
        yield return new WaitForSeconds(1.0f);


    }
    /// <summary>
    /// Finds the target again at the moment of interaction; yaw and pitch are frozen while locked,
    /// so the ray keeps the aim it had at the click.
    /// </summary>
    void Interact()
    {
        RaycastHit hit;
        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, range))
        {
            if (hit.transform.parent != null && hit.transform.parent.tag == "Interactable")
            {
                // The local obj hides the field of the same name; events carry the hit collider's
                // object, not its Interactable parent.
                GameObject obj = hit.transform.gameObject;

                Debug.Log(obj.name);
                // A tag outside these four checks posts no event, but the cleanup below still
                // unlocks the player.
                if (hit.transform.tag == "Button" || hit.transform.tag == "Yes" || hit.transform.tag == "No") // 버튼 태그 및 No , Yes
                    EventManager.Instance.PostNotification(EVENT_TYPE.BUTTON, obj);

                if (hit.transform.tag == "Keypad") // 키패드 태그 
                    EventManager.Instance.PostNotification(EVENT_TYPE.KEYPAD, obj);

                if (hit.transform.tag == "Family" || hit.transform.tag == "Viking" ||
                    hit.transform.tag == "Yggdrasll") // 이미지 태그
                    EventManager.Instance.PostNotification(EVENT_TYPE.PHOTO, obj);

                if (hit.transform.tag == "Memo") // 메모 태그
                    EventManager.Instance.PostNotification(EVENT_TYPE.MEMO, obj);
            }
            else
            {
                Debug.Log("I'm looking at nothing!");
            }
        }
        else
        {
            Debug.Log("I'm looking at nothing!");
        }
        // Cleanup runs whether or not anything was hit, so a press on empty space still resets the
        // animation and, outside stage 2, the lock.
        animator.SetBool("isPressing", false);
        animator.SetBool("isReady", false);

        // Only these stages reopen presses here; the others rely on CanPushButton or an outside
        // reset of isPushed.
        if (stageNum == 3 || stageNum == 4 || stageNum == 8)
            isPushed = false;

        if (stageNum == 2)
        {
            // While a photo or memo is still moving, isReady stays true and the player stays
            // locked.
            if (!photo.isMove && !memo.IsMoving)
            {
                isReady = false;
            }

        }
        else
            isReady = false;
    }

    //5 stage
    void Yes_Button_Down()
    {
        isPushed = true;
        // Lowers the Yes top 0.06 along Z over 1 s, then iTween calls Yes_Button_Up on this
        // object; the callback names are strings, so renaming Yes_Button_Up or CanPushButton
        // breaks the chain.
        iTween.MoveAdd(YES_Button_Top, iTween.Hash("Z", -0.06f, "time", 1f, "oncomplete", "Yes_Button_Up", "oncompletetarget", this.gameObject));
    }

    void Yes_Button_Up()
    {
        // Raises the top by the same 0.06, back to where it started, and then CanPushButton
        // reopens presses.
        iTween.MoveAdd(YES_Button_Top, iTween.Hash("Z", 0.06f, "time", 1f, "oncomplete", "CanPushButton", "oncompletetarget", this.gameObject));

    }


    void No_Button_Down()
    {
        isPushed = true;
        // This tween has no callback, so the top stays down and isPushed stays set until
        // No_Button_Up is called.
        iTween.MoveAdd(NO_Button_Top, iTween.Hash("Z", -0.06f, "time", 1f));

    }

    /// <summary>
    /// ButtonContorller calls this when No answers a comment in stage 5. Until it runs, the No top
    /// stays pressed down and CanPushButton is not reached through it.
    /// </summary>
    public void No_Button_Up()
    {
        // Waits 1 s before raising the top over 1 s, so presses reopen about 2 s after this call.
        iTween.MoveAdd(NO_Button_Top, iTween.Hash("Z", 0.06f, "time", 1f, "delay", 1f, "oncomplete", "CanPushButton", "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// Reached only through iTween oncomplete callbacks, and it reopens both Yes and No presses.
    /// </summary>
    void CanPushButton()
    {
        isPushed = false;
        isDelayed = false;
    }
}
