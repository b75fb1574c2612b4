// Stand-in for the Unity engine, not Unity itself: camera, sound, animator, particles, resources,
// scenes, UI image, video and TextMeshPro text, with only the members that the game's scripts,
// the example and the tests call. What a player would see or hear starting is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public override string Show() => "camera " + (enabled ? "on" : "off");
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };

        // A clip from a WAV file: its length from the header's byte rate and data size.
        internal static AudioClip FromWav(string file)
        {
            var bytes = File.ReadAllBytes(file);
            int byteRate = BitConverter.ToInt32(bytes, 28), at = 12;
            while (at + 8 <= bytes.Length && System.Text.Encoding.ASCII.GetString(bytes, at, 4) != "data")
                at += 8 + BitConverter.ToInt32(bytes, at + 4);
            int size = at + 8 <= bytes.Length ? BitConverter.ToInt32(bytes, at + 4) : 0;
            return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (float)size / byteRate };
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        private float level = 1, position;
        private bool playing, paused;
        private AudioClip current;

        public bool loop { get; set; }
        public float volume { get => level; set => level = Mathf.Clamp(value, 0, 1); }
        public bool isPlaying => playing && !paused;

        // A new clip stops the one that plays or is paused.
        public AudioClip clip
        {
            get => current;
            set
            {
                if (value != current) playing = paused = false;
                current = value;
            }
        }

        // On a paused source it goes on from where it paused, as UnPause does.
        public void Play()
        {
            if (clip == null) return;
            if (paused)
            {
                paused = false;
                return;
            }
            playing = true;
            paused = false;
            position = 0;
            Heard(clip);
        }

        public void PlayOneShot(AudioClip shot)
        {
            if (shot != null) Heard(shot);
        }

        public void Stop() => playing = paused = false;
        public void Pause() => paused = playing;
        public void UnPause() => paused = false;

        void Heard(AudioClip c) => Engine.Print($"[sound] {gameObject.name}: {c.name} (volume {volume:0.##})");

        internal override void Tick(float step)
        {
            if (!isPlaying) return;
            position += step;
            if (position < clip.length) return;
            position -= clip.length;
            playing = loop;
        }

        public override string Show() => $"sound {clip?.name ?? "none"} {(isPlaying ? "playing" : "stopped")} volume {volume:0.##}";
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;

        public override string Show() => "animator " + string.Join(" ", values.Select(v => v.Key + "=" + v.Value));
    }

    public class ParticleSystem : Component
    {
        private float speed = 5;

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // Like Unity's, the module writes straight through to its particle system.
        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float startSpeed { get => system.speed; set => system.speed = value; }
        }

        public override string Show() => $"particles {(isPlaying ? "playing" : "stopped")} speed {speed:0.##}";
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // A clip or sprite from the placeholder file at path under Resources (any extension), a
        // GameObject from the host's prefabs; null where there is none.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(GameObject))
                return Engine.prefabs.TryGetValue(path, out var prefab) ? prefab : null;
            if (loaded.TryGetValue(path, out var asset)) return asset;
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            asset = systemTypeInstance == typeof(AudioClip) ? AudioClip.FromWav(file)
                : systemTypeInstance == typeof(Sprite) ? new Sprite(Path.GetFileNameWithoutExtension(file)) : null;
            return loaded[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override string Show() => $"image {sprite?.name ?? "none"} alpha {color.a:0.##}{(enabled ? "" : " disabled")}";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.active;

        // The load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; }
        public VideoClip(string name, double length) { this.name = name; this.length = length; }
    }

    public class VideoPlayer : Behaviour
    {
        private double position;

        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (isPlaying || clip == null) return;
            isPlaying = true;
            Engine.Print($"[video] {gameObject.name}: {clip.name}");
        }

        public void Stop()
        {
            isPlaying = false;
            position = 0;
        }

        internal override void Tick(float step)
        {
            if (!isPlaying) return;
            position += step;
            if (position < clip.length) return;
            position -= clip.length;
            isPlaying = isLooping;
        }

        public override string Show() => $"video {clip?.name ?? "none"} {(isPlaying ? "playing" : "stopped")}";
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        private string value = "";

        public string text
        {
            get => value;
            set
            {
                if (value == this.value) return;
                this.value = value;
                Engine.Print($"[text] {gameObject.name}: {value}");
            }
        }

        public void SetText(string sourceText) => text = sourceText;

        public override string Show() => $"text \"{text}\"";
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
