// Stand-in for the rest of the Unity engine that the scripts call: values, assets, audio, animation, log,
// application, saved preferences, JSON and the Android bridge. Plain state and printing, no device.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }

public struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }

public struct Rect { public Rect(float x, float y, float width, float height) { } }

/// <summary>A blank placeholder of the given size.</summary>
public class Texture2D : Object { public int width, height; public Texture2D(int width, int height) { this.width = width; this.height = height; } }

public class Sprite : Object
{
    public Texture2D texture;
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
}

/// <summary>A name and a length in seconds.</summary>
public class AudioClip : Object { public float length; }

/// <summary>Plays nothing aloud: its time advances with the player's frames, and at the clip's end it stops, back at the start.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float time;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = clip != null;
    public void Pause() => isPlaying = false;
    public void Stop() { isPlaying = false; time = 0; }

    internal void Advance(float seconds)
    {
        if (isPlaying && (time += seconds) >= clip.length) Stop();
    }

    internal override string Describe() => clip == null ? null :
        string.Format(CultureInfo.InvariantCulture, "clip={0} {1} time={2:0.0}", clip.name, isPlaying ? "playing" : time > 0 ? "paused" : "stopped", time);
}

/// <summary>Keeps the last trigger and the speed; nothing moves.</summary>
public class Animator : Behaviour
{
    public float speed = 1;
    string trigger;
    public void SetTrigger(string name) => trigger = name;
    internal override string Describe() => string.Format(CultureInfo.InvariantCulture, "trigger={0} speed={1}", trigger, speed);
}

public static class Debug { public static void Log(object message) => System.Console.WriteLine(message); }

public enum RuntimePlatform { Android }

public static class Application
{
    /// <summary>The app is built for Android.</summary>
    public static RuntimePlatform platform => RuntimePlatform.Android;
    /// <summary>The folder of the layout the player loaded.</summary>
    public static string dataPath = ".";
    /// <summary>The local data folder: PERSISTENT_DATA_PATH, else NORTERIX in the temporary folder.</summary>
    public static string persistentDataPath = System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "NORTERIX");
    public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
}

/// <summary>Saved in PlayerPrefs.txt in Application.persistentDataPath, a key and a value a line.</summary>
public static class PlayerPrefs
{
    static Dictionary<string, string> prefs;
    static string file;

    static Dictionary<string, string> Prefs()
    {
        string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        if (path != file)
            prefs = File.Exists(file = path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        return prefs;
    }

    public static string GetString(string key) => Prefs().TryGetValue(key, out string value) ? value : "";
    public static float GetFloat(string key) => GetString(key) == "" ? 0 : float.Parse(GetString(key), CultureInfo.InvariantCulture);
    public static void SetFloat(string key, float value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) { Prefs()[key] = value; Save(); }
    public static void DeleteKey(string key) { Prefs().Remove(key); Save(); }

    static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
    }
}

public static class Mathf
{
    public static int Clamp(int value, int min, int max) => System.Math.Clamp(value, min, max);
    public static int RoundToInt(float f) => (int)System.Math.Round(f);
}

public static class JsonUtility
{
    public static T FromJson<T>(string json) => System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
}

/// <summary>Prints the Java method it is asked to call.</summary>
public class AndroidJavaObject
{
    protected string className;
    public AndroidJavaObject(string className) => this.className = className;
    public void Call(string methodName, params object[] args) => Debug.Log(className + "." + methodName + "()");
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
    public T GetStatic<T>(string fieldName) => (T)System.Activator.CreateInstance(typeof(T), className + "." + fieldName);
}
