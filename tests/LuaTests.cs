/*
 * Drives the Lua bridge end to end. Scripts are written to a temporary Assets folder and required
 * through LuaApplication, prefabs are loaded from a bundle folder, and a LuaMonobehaviour runs a
 * script through its lifecycle. Lua reports back by calling the static Note through the CS global,
 * so s_Notes records what ran and in what order. The constructor clears it after loading, so each
 * test sees only its own notes.
 */
using System.Collections.Generic;
using System.IO;
using Engine;
using UnityEngine;
using Xunit;

public class LuaTests
{
    /// <summary>
    /// awake notes the injected self.LuaName and target.name. The loop writes start, update,
    /// ondisable and ondestroy into _ENV, and each of them notes only its own name.
    /// </summary>
    private const string MonoScript = @"
function awake() CS.LuaTests.Note('awake ' .. self.LuaName .. ' ' .. target.name) end
for _, name in ipairs({ 'start', 'update', 'ondisable', 'ondestroy' }) do _ENV[name] = function() CS.LuaTests.Note(name) end end";

    /// <summary>
    /// This is static because Lua reaches Note through the type, with no instance.
    /// </summary>
    private static readonly List<string> s_Notes = new();

    // Called from Lua through CS.
    public static void Note(string note) => s_Notes.Add(note);

    public LuaTests()
    {
        Play.Boot();
        // Each script and prefab exists twice: under Resources for Resources.Load, and under
        // StreamingAssets for the bundle loaders.
        Application.dataPath = Play.Folder(
            "Resources/Lua/greet.lua.txt", "return 'hello'",
            "Resources/Lua/mono.lua.txt", MonoScript,
            "Resources/Prefab/box.prefab", "",
            "StreamingAssets/LuaScripts/app.lua", "CS.LuaTests.Note(require('greet'))",
            "StreamingAssets/LuaScripts/mono.lua", MonoScript,
            "StreamingAssets/Prefabs/box.prefab", "",
            "StreamingAssets/Prefabs/ball.prefab", "");
        // The bundle path is set first, and then the LuaScripts folder is loaded with an empty
        // completion callback.
        AssetLoadManager.Instance.InitAssetBundlePath();
        AssetLoadManager.Instance.LoadAssetData(() => { }, "LuaScripts");
        s_Notes.Clear();
    }

    [Fact]
    public void LuaApplicationRunsScriptsRequiresAndKeepsBundlePrefabs()
    {
        new GameObject("App").AddComponent<StartLua>();
        // app.lua requires greet, which returns 'hello', so that is the first note.
        LuaApplication.Instance.Require("app.lua");
        string bundle = Path.Combine(Application.streamingAssetsPath, "Prefabs");
        LuaApplication.Instance.LoadResource("box", bundle);
        GameObject box = LuaApplication.GetGameObject("box");
        // A second load of box must hand back the same GameObject as the first.
        LuaApplication.Instance.LoadResource("box", bundle);
        Assert.Same(box, LuaApplication.GetGameObject("box"));
        // The Lua long string [[...]] carries the bundle path into Lua without escaping its
        // backslashes.
        LuaApplication.LuaEnv.DoString("CS.LuaApplication.Instance:LoadResource('ball', [[" + bundle + "]]) CS.LuaTests.Note(CS.LuaApplication.GetGameObject('ball').name)");
        Assert.Equal(new[] { "hello", "ball" }, s_Notes);
    }

    [Fact]
    public void LuaMonobehaviourRunsItsScriptThroughTheLifecycle()
    {
        GameObject gameObject = new GameObject("Mono");
        // The object stays inactive until luaScript and injections are assigned, so awake already
        // sees both.
        gameObject.SetActive(false);
        LuaMonobehaviour mono = gameObject.AddComponent<LuaMonobehaviour>();
        mono.luaScript = (TextAsset)Resources.Load("Lua/mono.lua");
        mono.injections = new[] { new GameObjectList { name = "target", value = new GameObject("Target") } };
        gameObject.SetActive(true);
        Play.Frames(1);
        // lastGCTime is pinned to the current time. Nine more frames leave it unchanged, while two
        // frames after that change it.
        float ticked = LuaMonobehaviour.lastGCTime = Time.time;
        Play.Frames(9);
        Assert.Equal(ticked, LuaMonobehaviour.lastGCTime);
        Play.Frames(2);
        Assert.NotEqual(ticked, LuaMonobehaviour.lastGCTime);

        Transform parent = new GameObject("Parent").transform;
        Assert.Same(parent, mono.CreateGameObject("Prefab/box", parent).transform.parent);
        GameObject placed = mono.CreateGameObject("Prefab/box", parent, new Vector3(1, 2, 3));
        Assert.Same(parent, placed.transform.parent);
        Assert.Equal(2f, placed.transform.localPosition.y);
        Assert.Equal("box(Clone)", placed.name);

        // Disabling before Destroy makes ondisable and then ondestroy the last notes, right after
        // the final update.
        gameObject.SetActive(false);
        Object.Destroy(gameObject);
        // update notes repeat every frame, so only the first two notes and the last three are
        // checked.
        Assert.Equal(new[] { "awake luaScript Target", "start" }, s_Notes.GetRange(0, 2));
        Assert.Equal(new[] { "update", "ondisable", "ondestroy" }, s_Notes.GetRange(s_Notes.Count - 3, 3));
    }
}
