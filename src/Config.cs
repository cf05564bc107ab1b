/*
 * Starts one shared xLua environment and lets scene components run Lua scripts in it.
 * LuaApplication keeps the environment in a static field, registers a loader that reads Lua text
 * from Resources, and caches prefabs loaded from asset bundles by name. LuaMonobehaviour takes
 * that environment, starting it through LuaApplication.Instance if it is still null, runs its own
 * script in a private table, and forwards Unity lifecycle calls to the Lua functions that script
 * defines. The StartLua component starts the environment from its Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using Engine;

public class LuaApplication : MonoBehaviour
{
    /// <summary>
    /// Shared through the LuaEnv property; StartLua only creates it while it is null, so later
    /// calls reuse the same environment.
    /// </summary>
    private static LuaEnv luaEnv = null;

    /// <summary>
    /// Static prefab cache keyed by resource name, filled by LoadResourceCoroutine and read by
    /// GetGameObject; the first load of a name wins.
    /// </summary>
    private static Dictionary<string, GameObject> prefabDict = new Dictionary<string, GameObject>();

    private LuaApplication()//注意构造函数的写法
    {
        if (!isStart)
        {
            StartLua();
            isStart = true;
        }
    }
    private static LuaApplication instance;

    /// <summary>
    /// On first access this creates a GameObject named LuaApplication carrying this component;
    /// instance is assigned only here.
    /// </summary>
    public static LuaApplication Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("LuaApplication").AddComponent<LuaApplication>();
            }
            return LuaApplication.instance;
        }
    }

    public static LuaEnv LuaEnv
    {
        get
        {
            return luaEnv;
        }
        set
        {
            luaEnv = value;
        }
    }

    private static bool isStart = false;
    
    /// <summary>
    /// 打开Lua扩展模块
    /// </summary>
    public void StartLua()
    {
        // This guard makes repeated calls harmless, so both LuaMonobehaviour.Awake and the
        // StartLua component may call this.
        if (LuaEnv != null)
        {
            return;
        }

        LuaEnv = new LuaEnv();
        // Without this loader, Lua require calls could not find scripts stored under
        // Resources/Lua.
        LuaEnv.AddLoader(Loader);
        
    }

    /// <summary>
    /// 执行Lua脚本
    /// </summary>
    /// <param name="name"></param>
    public void Require(string name)
    {
        // Runs the text that AssetLoadManager returns for this name in the global environment. It
        // reads the field directly, so StartLua must have run first.
        luaEnv.DoString(AssetLoadManager.Instance.GetFileData(name));
    }

    /// <summary>
    /// Lua代码加载器
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    private byte[] Loader(ref string filePath)
    {
        // For filePath "main", this loads the Resources asset at Lua/main.lua as text. A missing
        // asset yields null, which tells xLua that this loader found nothing.
        TextAsset asset = Resources.Load("Lua/" + filePath + ".lua") as TextAsset;
        return asset == null ? null : System.Text.Encoding.UTF8.GetBytes(asset.text);
    }

    [LuaCallCSharp(GenFlag.No)]
    public void LoadResource(string resName, string filePath)
    {
        // The coroutine has no yield apart from its early exit, so it runs to the end inside this
        // call and the prefab is already cached when LoadResource returns.
        StartCoroutine(LoadResourceCoroutine(resName, filePath));
    }

    private IEnumerator LoadResourceCoroutine(string resName, string filePath)
    {
        // A name that is already cached is skipped, so the bundle is not opened again.
        if (prefabDict.ContainsKey(resName))
        {
            yield break;
        }
        AssetBundle ab = AssetBundle.LoadFromFile(filePath);
        GameObject go = ab.LoadAsset<GameObject>(resName);
        // Unload(false) releases the bundle but keeps the loaded prefab usable.
        ab.Unload(false);
        prefabDict.Add(resName, go);
    }

    [LuaCallCSharp(GenFlag.No)]
    public static GameObject GetGameObject(string resName)
    {
        // Throws KeyNotFoundException for a name that LoadResource never cached.
        return prefabDict[resName];
    }

    //XLua Destroy
    void OnDestroy()
    {
        if (LuaEnv != null)
        {
        }
    }
}

[System.Serializable]
public class GameObjectList
{
    public string name;
    public GameObject value;
}


[LuaCallCSharp(GenFlag.No)]
public class LuaMonobehaviour : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all instances; each Awake copies the environment from LuaApplication
    /// into it.
    /// </summary>
    internal static LuaEnv luaEnv = null;
    public string LuaName = "luaScript";
    public TextAsset luaScript;
    public GameObjectList[] injections;
    /// <summary>
    /// Static, so the Tick throttle in Update applies to all instances together rather than to each
    /// component.
    /// </summary>
    internal static float lastGCTime = 0;
    internal const float GCInterval = 1;

    private Action luaStart;
    private Action luaUpdate;
    private Action luaOnDestroy;
    private Action luaOnDisable;


    /// <summary>
    /// Per-instance global table for the script. Globals that the script defines land here instead
    /// of in the shared environment.
    /// </summary>
    private LuaTable scriptEnv;

    void Awake()
    {
        luaEnv = LuaApplication.LuaEnv;
        if (luaEnv == null)
        {
            LuaApplication.Instance.StartLua();
            luaEnv = LuaApplication.LuaEnv;
        }
        
        scriptEnv = luaEnv.NewTable();

        LuaTable meta = luaEnv.NewTable();
        // Reads of names missing from scriptEnv fall through to the real globals, while writes
        // stay local to this component.
        meta.Set("__index", luaEnv.Global);
        scriptEnv.SetMetaTable(meta);

        // This only releases the C# reference; the metatable stays attached on the Lua side.
        meta.Dispose();
        scriptEnv.Set("self", this);

        // Each inspector entry becomes a Lua variable with the entry's name; a later entry with
        // the same name overwrites an earlier one.
        foreach (var injection in injections)
        {
            scriptEnv.Set(injection.name, injection.value);
        }

        // The script text is fetched through the TextAsset's name and run inside scriptEnv under
        // the chunk name LuaName, so the hooks looked up below must be defined at the script's top
        // level.
        luaEnv.DoString(AssetLoadManager.Instance.GetFileData(luaScript.name), LuaName, scriptEnv);

        // Each hook is optional. A missing function gives a null delegate, which the lifecycle
        // methods check before calling.
        Action luaAwake = scriptEnv.Get<Action>("awake");
        scriptEnv.Get("start", out luaStart);
        scriptEnv.Get("update", out luaUpdate);
        scriptEnv.Get("ondestroy", out luaOnDestroy);
        scriptEnv.Get("ondisable", out luaOnDisable);

        if (luaAwake != null)
        {
            luaAwake();
        }

    }

    void Start()
    {
        if (luaStart != null)
        {
            luaStart();
        }
    }

    void Update()
    {
        if (luaUpdate != null)
        {
            luaUpdate();
        }
        // With GCInterval 1, a frame at Time.time 3.4 after lastGCTime 2.3 ticks the environment
        // and stores 3.4. Every instance then skips the tick until the time passes 4.4.
        if (Time.time - LuaMonobehaviour.lastGCTime > GCInterval)
        {
            luaEnv.Tick();
            LuaMonobehaviour.lastGCTime = Time.time;
        }
    }

    void OnDisable()
    {
        if (luaOnDisable != null)
        {
            luaOnDisable();
        }
    }

    void OnDestroy()
    {
        if (luaOnDestroy != null)
        {
            luaOnDestroy();
        }
        // The delegates are dropped before the table is disposed, so C# no longer holds the Lua
        // functions.
        luaOnDestroy = null;
        luaOnDisable = null;
        luaUpdate = null;
        luaStart = null;
        scriptEnv.Dispose();
        injections = null;
    }

    public GameObject CreateGameObject(string path, Transform parentTransform)
    {
        var go = (GameObject)Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity);
        // Assigning parent keeps the world position, which is the origin given to Instantiate.
        go.transform.parent = parentTransform;
        return go;
    }

    public GameObject CreateGameObject(string path, Transform parentTransform, Vector3 vec)
    {
        var go = (GameObject)Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity);
        // Unlike the overload above, this one then places the object at vec relative to the new
        // parent and resets its scale to one.
        go.transform.SetParent(parentTransform);
        go.transform.localPosition = vec;
        go.transform.localScale = Vector3.one;
        return go;
    }
}


public class StartLua : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        // Creates the LuaApplication object and the environment as soon as this component wakes.
        LuaApplication.Instance.StartLua();
    }
    void Start()
    {
    }



    // Update is called once per frame
    void Update()
    {

    }
}
