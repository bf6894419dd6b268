// Stand-in of the rest of Unity's API that the game calls: time, input, camera, animator clips,
// resources, JSON, PlayerPrefs kept in a file, logging, audio and the Android bridge types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition;
        /// <summary>
        /// Always 0 here, so only the mouse path of the game's input code runs.
        /// </summary>
        public static int touchCount { get { return 0; } }

        /// <summary>
        /// A tap at a screen pixel: the mouse button is down for the coming frame.
        /// </summary>
        public static void Tap(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            down = true;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed 1920 by 1080 screen, where Unity uses the real screen size.
        /// </summary>
        public const float Width = 1920, Height = 1080;
        public float orthographicSize = 5.625f;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float half = orthographicSize * Width / Height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Width * 2 - 1) * half, c.y + (p.y / Height * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }

    /// <summary>
    /// A clip of the stand-in Animator: at its end it sets the bool field named field of a script
    /// on the same object. With no parameter it plays once from the start; with a bool parameter it
    /// loops while the bool is true and clears the field a frame later; with a trigger it plays
    /// once and leaves the field to the script. speedParameter divides its length.
    /// </summary>
    public class AnimatorClip
    {
        public string parameter, field, speedParameter;
        public float length;
        internal float played;
        internal bool playing, clear;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public List<AnimatorClip> clips = new List<AnimatorClip>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        bool begun;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }

        public void SetTrigger(string name)
        {
            foreach (AnimatorClip clip in clips.Where(c => c.parameter == name && !c.playing))
            {
                clip.playing = true;
                clip.played = 0;
            }
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.clips = clips.Select(c => new AnimatorClip { parameter = c.parameter, field = c.field, speedParameter = c.speedParameter, length = c.length }).ToList();
            copy.bools = new Dictionary<string, bool>();
            copy.floats = new Dictionary<string, float>();
            return copy;
        }

        internal void Step(float dt)
        {
            if (!begun) clips.Where(c => c.parameter == null).ToList().ForEach(c => c.playing = true);
            begun = true;
            if (!enabled) return;
            // One state at a time: while a trigger clip plays, the bool loops wait.
            bool triggered = clips.Any(c => c.playing);
            foreach (AnimatorClip clip in clips)
            {
                if (clip.clear) SetField(clip.field, false);
                clip.clear = false;
                bool on = false;
                bool looping = clip.parameter != null && bools.TryGetValue(clip.parameter, out on);
                if (looping && !on) clip.played = 0;
                if (!(looping ? on && !triggered : clip.playing)) continue;
                clip.played += dt * speed * (clip.speedParameter != null && floats.TryGetValue(clip.speedParameter, out float f) ? f : 1);
                if (clip.played < clip.length) continue;
                clip.played = looping ? clip.played - clip.length : 0;
                clip.playing = false;
                clip.clear = looping;
                SetField(clip.field, true);
            }
        }

        void SetField(string field, bool value)
        {
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>())
                b.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(b, value);
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Material material = new Material { name = "Default" };
    }

    public static class Resources
    {
        static string Folder(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path.TrimEnd('/'));
        }

        public static T Load<T>(string path) where T : TextAsset
        {
            // Throws when no file matches, where Unity's Resources.Load returns null for a missing
            // asset.
            string file = Directory.GetFiles(Path.GetDirectoryName(Folder(path)), Path.GetFileName(path) + ".*").First();
            return (T)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        public static T[] LoadAll<T>(string path) where T : Sprite, new()
        {
            return Directory.GetFiles(Folder(path)).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        /// <summary>
        /// Does nothing here; Unity frees unreferenced assets.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Newtonsoft.Json fills public properties and skips private fields marked
            // [SerializeField], the reverse of Unity's JsonUtility on both counts.
            JsonConvert.PopulateObject(json, objectToOverwrite, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }
    }

    /// <summary>
    /// Kept in a JSON file, written on every change: PLAYERPREFS names it, else a file in the
    /// user's application data.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, object> prefs;

        public static string path
        {
            get
            {
                return file ?? Environment.GetEnvironmentVariable("PLAYERPREFS")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "castle-defence", "playerprefs.json");
            }
            set
            {
                file = value;
                prefs = null;
            }
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
                return prefs;
            }
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(prefs, Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) ? Convert.ToInt32(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Prefs.TryGetValue(key, out object v) ? Convert.ToSingle(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            // Only prints the address; nothing is opened.
            Console.WriteLine("open url: " + url);
        }

        public static void Quit()
        {
            // Raises quitting but does not end the process, unlike Unity.
            quitting?.Invoke();
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying;

        /// <summary>
        /// Only sets the flag: no sound plays, and isPlaying stays true until Stop, whereas Unity
        /// clears it when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Bare types of Unity's Android bridge, which does not run here.
    /// </summary>
    public class AndroidJavaObject
    {
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }
    }
}
