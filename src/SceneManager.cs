using Util;

public class SceneManager : Singleton<SceneManager>
{
    // 2 hall, 3 theme panel (both in scene SeekTheme), 4 game scene.
    public int SceneTag;

    public void LoadSceneAsync(string name)
    {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
    }
}
