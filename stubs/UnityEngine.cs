// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, with the
// engine's messages sent by name and a frame loop (MonoBehaviour.RunFrame) that the host runs in
// place of Unity's player. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        // Builds a fresh blank GameObject at that local position, copying no components, children
        // or rotation; Unity's Instantiate clones the whole original.
        return new GameObject(original.name + "(Clone)") { transform = { localPosition = position } };
    }

    public static Object FindObjectOfType(Type type) => GameObject.Live().FirstOrDefault(type.IsInstanceOfType);

    /// <summary>
    /// Acts at once and only on GameObjects, since the cast throws for a component; Unity destroys
    /// at the end of the frame and accepts components too.
    /// </summary>
    public static void Destroy(Object obj)
    {
        GameObject gameObject = (GameObject)obj;
        if (!GameObject.s_Scene.Remove(gameObject))
        {
            return;
        }
        gameObject.transform.m_Children.ToList().ForEach(c => Destroy(c.gameObject));
        foreach (MonoBehaviour behaviour in gameObject.m_Components.OfType<MonoBehaviour>().Where(b => b.m_Awoken))
        {
            if (gameObject.activeSelf)
            {
                behaviour.Send("OnDisable");
            }
            behaviour.Send("OnDestroy");
        }
    }
}

public class GameObject : Object
{
    internal static readonly List<GameObject> s_Scene = new();
    internal readonly List<Component> m_Components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        s_Scene.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    internal static IEnumerable<Component> Live() => s_Scene.Where(g => g.activeSelf).SelectMany(g => g.m_Components).ToArray();

    public static GameObject Find(string name) => s_Scene.FirstOrDefault(g => g.activeSelf && g.name == name);

    /// <summary>
    /// Only this object's own behaviours are enabled or disabled, and its children keep running; in
    /// Unity, deactivating a parent deactivates its children too.
    /// </summary>
    public void SetActive(bool value)
    {
        if (value != activeSelf)
        {
            activeSelf = value;
            foreach (MonoBehaviour behaviour in m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (value)
                {
                    behaviour.Wake();
                }
                else if (behaviour.m_Awoken)
                {
                    behaviour.Send("OnDisable");
                }
            }
        }
    }

    public T AddComponent<T>() where T : Component
    {
        T component = (T)Activator.CreateInstance(typeof(T), true);
        component.gameObject = this;
        m_Components.Add(component);
        if (activeSelf)
        {
            (component as MonoBehaviour)?.Wake();
        }
        return component;
    }

    public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

// No world space is kept, so worldPositionStays changes nothing.
public class Transform : Component
{
    internal readonly List<Transform> m_Children = new();
    private Transform m_Parent;
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Vector3 eulerAngles;

    public Transform parent { get => m_Parent; set => SetParent(value); }

    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        m_Parent?.m_Children.Remove(this);
        m_Parent = parent;
        parent?.m_Children.Add(this);
    }

    public Transform Find(string name) => m_Children.FirstOrDefault(c => c.gameObject.name == name);
}

public class MonoBehaviour : Component
{
    private static readonly List<(MonoBehaviour owner, IEnumerator routine)> s_Routines = new();
    private static readonly List<(MonoBehaviour owner, string method, float rate, float next)> s_Invokes = new();
    internal bool m_Awoken;
    private bool m_Started;

    /// <summary>
    /// Yielded values are never examined, so every yield waits exactly one frame, and an inactive
    /// object's routine is dropped without a message. Unity honours WaitForSeconds and the like,
    /// and logs an error for an inactive object.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (gameObject.activeSelf && routine.MoveNext())
        {
            s_Routines.Add((this, routine));
        }
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate) => s_Invokes.Add((this, methodName, repeatRate, Time.time + time));

    internal void Wake()
    {
        if (!m_Awoken)
        {
            m_Awoken = true;
            Send("Awake");
        }
        Send("OnEnable");
    }

    // Sends a message by name; as in Unity, an exception is logged and the frame goes on.
    internal void Send(string message)
    {
        for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (method != null)
            {
                try
                {
                    method.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }
    }

    private bool IsLive() => gameObject.activeSelf && GameObject.s_Scene.Contains(gameObject);

    // One frame: pending Starts, Updates, due InvokeRepeating calls, a step of each coroutine.
    public static void RunFrame()
    {
        Time.frameCount++;
        foreach (MonoBehaviour behaviour in GameObject.Live().OfType<MonoBehaviour>().Where(b => b.m_Awoken && !b.m_Started))
        {
            behaviour.m_Started = true;
            behaviour.Send("Start");
        }
        foreach (MonoBehaviour behaviour in GameObject.Live().OfType<MonoBehaviour>().Where(b => b.m_Started && b.IsLive()))
        {
            behaviour.Send("Update");
        }
        for (int i = 0; i < s_Invokes.Count; i++)
        {
            var invoke = s_Invokes[i];
            if (invoke.next <= Time.time && invoke.owner.IsLive())
            {
                s_Invokes[i] = (invoke.owner, invoke.method, invoke.rate, invoke.next + invoke.rate);
                invoke.owner.Send(invoke.method);
            }
        }
        s_Routines.RemoveAll(r => !r.owner.IsLive() || !r.routine.MoveNext());
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);

    public static Vector3 one => new Vector3(1, 1, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public class TextAsset : Object
{
    public string text { get; internal set; }
}

public class HideInInspector : Attribute
{
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

public static class Time
{
    /// <summary>
    /// This is fixed, so Time.time is frameCount × 0.1 however long a frame really takes, and 20
    /// frames give 2.0; Unity measures each frame.
    /// </summary>
    public static readonly float deltaTime = 0.1f;

    public static int frameCount { get; internal set; }

    public static float time => (float)(frameCount * (double)deltaTime);
}

public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, IPhonePlayer, Android }

public enum SystemLanguage { Chinese, English }

public static class Application
{
    private static string s_StreamingAssetsPath;
    public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
    public static SystemLanguage systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
    public static string dataPath = Path.GetFullPath("Assets");
    public static string persistentDataPath = Path.GetFullPath("Saved");

    public static string streamingAssetsPath { get => s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); set => s_StreamingAssetsPath = value; }
}

public static class Resources
{
    public static Object Load(string path) => AssetBundle.LoadFile(Path.Combine(Application.dataPath, "Resources"), path);
}

// A bundle is a folder of asset files; as in Unity, one still loaded can't be loaded again.
public class AssetBundle : Object
{
    private static readonly HashSet<string> s_Loaded = new();
    private string m_Folder;

    public static AssetBundle LoadFromFile(string path) => Directory.Exists(path) && s_Loaded.Add(path) ? new AssetBundle { m_Folder = path, name = Path.GetFileName(path) } : null;

    public T LoadAsset<T>(string name) where T : Object => LoadFile(m_Folder, name) as T;

    public void Unload(bool unloadAllLoadedObjects) => s_Loaded.Remove(m_Folder);

    /// <summary>
    /// Gives bare file names with their extension; Unity lists the assets' lower-case project
    /// paths.
    /// </summary>
    public string[] GetAllAssetNames() => Directory.GetFiles(m_Folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();

    // The first file <folder>/<path>.*: a .prefab is a blank placeholder, anything else text.
    internal static Object LoadFile(string folder, string path)
    {
        string directory = Path.Combine(folder, Path.GetDirectoryName(path));
        string file = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
        string name = Path.GetFileNameWithoutExtension(file);
        // A prefab here becomes a new, active GameObject in the scene list at once; a prefab
        // loaded in Unity is an asset outside the scene until it is instantiated.
        return file == null ? null : file.EndsWith(".prefab") ? new GameObject(name) : new TextAsset { name = name, text = File.ReadAllText(file) };
    }
}

// Kept as key=value lines in a file under persistentDataPath.
public static class PlayerPrefs
{
    private static Dictionary<string, int> s_Values;
    private static string s_File;

    private static Dictionary<string, int> Values()
    {
        string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        if (file != s_File)
        {
            s_File = file;
            s_Values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }
        return s_Values;
    }

    public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out int value) ? value : defaultValue;

    public static void SetInt(string key, int value) => Values()[key] = value;

    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(s_File, Values().Select(p => p.Key + "=" + p.Value));
    }
}
