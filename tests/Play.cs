/*
 * A test harness standing in for the Unity editor. Boot finds the project's Assets folder and runs
 * the resource check once per process. Folder builds temporary file trees for the path settings.
 * Frames and Until pump MonoBehaviour frames. The other helpers capture console output, detect
 * popped dialogs, and build view objects with their Text fields filled. Parallel tests are turned
 * off because these paths and singletons are shared static state.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Unity's part: paths, frames and the views a scene would hold.
public static class Play
{
    private static bool s_Loaded;

    public static void Boot()
    {
        string folder = AppContext.BaseDirectory;
        // Walks up from the output folder until it finds a directory that holds Assets.
        while (!Directory.Exists(Path.Combine(folder, "Assets")))
        {
            folder = Path.GetDirectoryName(folder);
        }
        Application.dataPath = Path.Combine(folder, "Assets");
        // Cleared so that a streaming path set by an earlier test does not carry over.
        Application.streamingAssetsPath = null;
        // The persistent folder and CheckRes are set up only on the first Boot, so all later tests
        // share the loaded data.
        if (!s_Loaded)
        {
            s_Loaded = true;
            Application.persistentDataPath = Folder();
            UpdateManager.Instance.CheckRes();
        }
    }

    // Files as path, text, path, text...
    public static string Folder(params string[] files)
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        // files[i] is a relative path and files[i + 1] is its text. With no arguments the result
        // is an empty directory, and an odd count throws on the last path.
        for (int i = 0; i < files.Length; i += 2)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, files[i])));
            File.WriteAllText(Path.Combine(root, files[i]), files[i + 1]);
        }
        return root;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            MonoBehaviour.RunFrame();
        }
    }

    /// <summary>
    /// Runs a frame and sleeps 10 ms until done holds or the frame budget runs out. It then checks
    /// done once more, so a condition met on the last frame still counts.
    /// </summary>
    public static bool Until(Func<bool> done, int frames = 300)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            MonoBehaviour.RunFrame();
            Thread.Sleep(10);
        }
        return done();
    }

    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        action();
        Console.SetOut(console);
        return log.ToString();
    }

    public static bool Popped(string prefab)
    {
        // Instantiated prefabs carry a (Clone) suffix. A dialog that is found is destroyed, so a
        // later check starts clean.
        GameObject dialog = GameObject.Find(prefab + "(Clone)");
        if (dialog != null)
        {
            UnityEngine.Object.Destroy(dialog);
        }
        return dialog != null;
    }

    public static Text Text() => new GameObject("Text").AddComponent<Text>();

    public static HallViews Hall()
    {
        HallViews hall = new GameObject("Hall").AddComponent<HallViews>();
        hall.m_KeyNum = Text();
        hall.m_QuickMenuAdRemove = new GameObject("QuickMenuAdRemove");
        // A ThemePanel is built too, because hall refreshes also reach ThemeViews.Instance.
        Props(new GameObject("ThemePanel").AddComponent<ThemeViews>());
        return hall;
    }

    public static GameViews Game()
    {
        GameViews game = Props(new GameObject("Game").AddComponent<GameViews>());
        game.m_StopView = new GameObject("StopView");
        // The stop view starts hidden, so a test can see it being shown.
        game.m_StopView.SetActive(false);
        return game;
    }

    private static T Props<T>(T views) where T : PropViews
    {
        views.m_HealthNum = Text();
        views.m_FindNum = Text();
        views.m_IceNum = Text();
        return views;
    }
}
