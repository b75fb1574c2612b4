// The host's part: each scene's objects, built as Unity would load them from the scene files,
// which are not written. Names, tags and places are the ones that the scripts look up; what the
// player clicks is a collider under a parent tagged Interactable, at the camera's height. Clips,
// videos and sprites that a scene assigns are blank placeholders made here, and texts that only a
// scene holds stay empty.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    // Build order: the scripts' fixed jumps need it (stage 7's clear loads index 3).
    public static void Add()
    {
        Engine.AddScene("Warning", Warning);
        Engine.AddScene("Intro", Intro);
        Engine.AddScene("0Stage", () => { Rig(); PushButton(0); });
        Engine.AddScene("1Stage", Stage1);
        Engine.AddScene("2Stage", Stage2);
        Engine.AddScene("3Stage", () => { Rig(); Keypad("Display"); Smoke(); });
        Engine.AddScene("4Stage", () => { Rig(); Keypad("Input", "123456789C0E="); Trigger("Room", -3); });
        Engine.AddScene("5Stage", Stage5);
        Engine.AddScene("6Stage", Stage6);
        Engine.AddScene("8Stage", Stage8);
        Engine.AddScene("7Stage", () => { Rig(); MirrorStage(); });
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static GameObject Box(string name, GameObject parent, string tag, float size = 0.2f, float x = 0, float y = 0)
    {
        var o = Make(name, parent, x, y, 0, tag);
        o.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
        return o;
    }

    static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);

    static Sprite[] Sprites(string name, int count) => Enumerable.Range(1, count).Select(i => new Sprite(name + " " + i)).ToArray();

    // The rig of every stage scene, and in the first stage scene of a run the object that is kept
    // from then on.
    static void Rig()
    {
        if (Object.FindObjectOfType<EventManager>() == null)
        {
            var kept = Make("Managers");
            kept.AddComponent<EventManager>();
            kept.AddComponent<Conditions>();
            kept.AddComponent<Narration>().narration = Enumerable.Range(1, 35).Select(i => Clip("Narration " + i, 3)).ToArray();
        }

        var player = Make("Player", tag: "Player");
        var pc = player.AddComponent<PlayerController>();
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        var body = player.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(0.6f, 2, 0.6f);
        var cam = Make("Main Camera", player, 0, 1.6f, 0, "MainCamera");
        pc.cam = cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        Make("CHAR_06", player, 0.3f, 1.2f, 0.3f);

        var ui = Make("UI");
        ui.AddComponent<UIManager>();
        Make("Aim", ui).AddComponent<Image>();
        var menu = Make("Menu", ui);
        Make("BackgroundSound Button", menu).AddComponent<Image>().sprite = Resources.Load<Sprite>("BGM_ON");
        Make("EffectSound Button", menu).AddComponent<Image>().sprite = Resources.Load<Sprite>("EffectSound_ON");
        menu.SetActive(false);
        Make("Subtitle", Make("Narration", ui)).AddComponent<TextMeshProUGUI>();

        var fade = Make("ScreenFade");
        fade.AddComponent<ScreenFade>();
        Make("StartFade", fade).AddComponent<Image>().color = Color.black;
        Make("GameOverFade", fade).AddComponent<Image>().sprite = new Sprite("Game_Over");
        Make("GameManager").AddComponent<GameManager>();
    }

    static void PushButton(int place)
    {
        var button = Ring("Button", place);
        button.AddComponent<ButtonContorller>();
        Box("Button_TOP", button, "Button");
    }

    // Places around the player, 12 degrees apart, at the camera's height.
    static GameObject Ring(string name, int place)
    {
        float a = place * 12 * System.MathF.PI / 180;
        return Make(name, null, 2 * System.MathF.Sin(a), 1.6f, 2 * System.MathF.Cos(a), "Interactable");
    }

    static void Trigger(string name, float z)
    {
        var zone = Make(name, null, 0, 1, z);
        var box = zone.AddComponent<BoxCollider>();
        box.size = new Vector3(3, 2, 0.5f);
        box.isTrigger = true;
        zone.AddComponent<NarrationTrigger>();
    }

    static void Warning()
    {
        var narration = Make("Narration", Make("UI"));
        foreach (var name in new[] { "Subtitle", "Subtitle (1)", "Subtitle (2)" })
        {
            var sub = Make(name, narration);
            sub.AddComponent<TextMeshProUGUI>();
            sub.SetActive(false);
        }
        var voice = Make("WarningNarration");
        voice.AddComponent<WarningNarration>();
        voice.AddComponent<AudioSource>();
    }

    static void Intro()
    {
        var main = Make("Main").AddComponent<VideoPlayer>();
        main.clip = new VideoClip("Intro", 5);
        main.Play();
        var root = Make("Root").AddComponent<VideoPlayer>();
        root.clip = new VideoClip("Intro Loop", 4);
        root.isLooping = true;
        Make("Text").AddComponent<TextMeshProUGUI>();
        Make("IntroVideo").AddComponent<IntroVideo>();
    }

    // Stages 1 and 7: the button, its sounds, the floor, the mirror and the apple prefab.
    static void MirrorStage()
    {
        PushButton(0);
        var bell = Make("Bell_Sound");
        bell.AddComponent<Bell_Sound>().BellSound = Clip("Bell");
        bell.AddComponent<AudioSource>();
        var call = Make("Call_Sound");
        call.AddComponent<Call_Sound>().CallSound = Clip("Phone Call");
        call.AddComponent<AudioSource>();
        Make("Floor", null, 0, -0.5f, 0, "Ground").AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        Trigger("Mirror", -3);

        var apple = Make("apple", null, 1, 3, 1);
        apple.AddComponent<Rigidbody>();
        apple.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        apple.AddComponent<AudioSource>();
        apple.AddComponent<Apple_Sound>();
        Engine.AddPrefab("apple", apple);
    }

    static void Stage1()
    {
        Rig();
        MirrorStage();
        var panel = Make("Stage1over", GameObject.Find("UI"));
        Make("Stage1Over").AddComponent<Stage1Over>().Stage1over = panel;
    }

    static void Stage2()
    {
        Rig();
        var ui = GameObject.Find("UI");
        PushButton(0);
        var bell = Make("Bell");
        bell.AddComponent<BellSound>().bellSound = Clip("Bell");
        bell.AddComponent<AudioSource>();
        GameObject.Find("Main Camera").AddComponent<PeopleSound>().people = Clip("People", 5);

        var pictures = Make("Photo", ui);
        string[] photos = { "Family", "Viking", "Yggdrasll" };
        for (int i = 0; i < 3; i++)
        {
            Box(photos[i] + " Photo", Ring("Frame " + (i + 1), i + 1), photos[i]);
            Make(photos[i], pictures).AddComponent<Image>().sprite = new Sprite(photos[i]);
            pictures.transform.Find(photos[i]).localScale = Vector3.zero;
        }
        Make("Photos").AddComponent<Photo>();

        var memo = Make("Memo");
        memo.AddComponent<Memo>();
        var notes = Make("Memo", ui);
        for (int i = 1; i <= 26; i++)
        {
            var place = Ring("memo" + i, i + 3);
            place.transform.parent = memo.transform;
            Box("Cube", place, "Memo");
            var note = Make("memo0" + i, notes);
            note.AddComponent<Image>().sprite = new Sprite("memo0" + i);
            note.transform.localScale = Vector3.zero;
        }

        var clear = Make("Stage2Clear");
        clear.AddComponent<Stage2Clear>().stage2Clear = Clip("Stage2 Clear");
        clear.AddComponent<AudioSource>();
        var panel = Make("Stage2over", ui);
        Make("Stage2Over").AddComponent<Stage2Over>().Stage2over = panel;
    }

    // Stages 3, 4 and 8: the keys 1-9, C, 0 and E in four rows, and the display above them;
    // stage 4's pad also has an equal sign.
    static void Keypad(string display, string keys = "123456789C0E")
    {
        var pad = Make("Keypad", null, 0, 1.6f, 1.5f, "Interactable");
        pad.AddComponent<KeypadController>();
        Make(display, pad, 0, 0.45f, 0).AddComponent<TextMeshPro>();
        for (int i = 0; i < keys.Length; i++)
        {
            Box(keys[i].ToString(), pad, "Keypad", 0.1f, (i % 3 - 1) * 0.15f, 0.3f - i / 3 * 0.15f);
        }
    }

    // Stages 3 and 8: the smoke by its tags and the alarm camera.
    static void Smoke()
    {
        foreach (var tag in new[] { "first", "second", "main" })
        {
            var smoke = Make("Smoke (" + tag + ")", null, 0, 0, 3, tag);
            smoke.AddComponent<ParticleSystem>();
            smoke.AddComponent<SmokeController>();
        }
        var conversion = Make("CameraConversion").AddComponent<CameraConversion>();
        conversion.mainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
        conversion.cam = Make("Alarm Camera", null, 0, 3, 0).AddComponent<Camera>();
    }

    static void Stage5()
    {
        Rig();
        Box("YES_Button_TOP", Make("Yes Button", null, -0.4f, 1.6f, 1.5f, "Interactable"), "Yes");
        Box("NO_Button_TOP", Make("No Button", null, 0.4f, 1.6f, 1.5f, "Interactable"), "No");
        Make("NPC_Button_TOP", Make("NPC Button", null, 1.2f, 1.2f, 1.5f));
        var npc = Make("NPC", null, 0, 0, 4);
        npc.AddComponent<NPCmotionsController>();
        npc.AddComponent<Animator>();
        var shutter = Make("Shutter", null, 0, 1, 5);
        shutter.AddComponent<Shutter>();
        shutter.AddComponent<Animator>();
        shutter.AddComponent<AudioSource>().clip = Clip("Shutter", 2);
        var water = Make("Water", null, 0, 0, 4);
        water.transform.localScale = new Vector3(0, 1, 1);
        water.AddComponent<Water>();
        var monitor = Make("monitor_display", null, 0, 2.4f, 1.6f);
        monitor.AddComponent<Image>();
        var comments = monitor.AddComponent<BadComment>();
        comments.sameComments = Sprites("Same Comment", 3);
        comments.differentComments = Sprites("Different Comment", 3);
        Make("Buttons").AddComponent<ButtonContorller>();
    }

    // Stage 6: the credits, turned so that their own -z points up.
    static void Stage6()
    {
        Rig();
        var credit = Make("Credit", null, 0, 0, 5);
        credit.transform.localRotation = Quaternion.Euler(90, 0, 0);
        credit.AddComponent<Credit>();
    }

    static void Stage8()
    {
        Rig();
        Keypad("Display");
        Smoke();
        var safe = Make("Safe", null, 2, 1, 2);
        safe.AddComponent<OpenSafe>().SafeDoor = Make("SafeDoor", safe);
        safe.AddComponent<Animator>();
        Trigger("Room", -3);
    }
}
