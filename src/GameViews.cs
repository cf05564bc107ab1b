/*
 * In the game scene, Awake publishes this view as Instance and sets SceneTag to 4, and
 * ShowStopView shows or hides the stop panel.
 */
using UnityEngine;

public class GameViews : PropViews
{
    public static GameViews Instance;
    public GameObject m_StopView;

    void Awake()
    {
        Instance = this;
        SceneManager.Instance.SceneTag = 4;
    }

    public void ShowStopView(bool show)
    {
        m_StopView.SetActive(show);
    }
}
