/*
 * Tests single UI views. Each test builds bare GameObjects, runs a frame so Start runs, then calls
 * click handlers and checks user data, scene state and popped dialogs. The chosen theme, key count
 * and scene tag live in shared singletons, so each test sets what it relies on first. NewKeyViews
 * and NewButton hold the common setup.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewTests
{
    private readonly UserBaseInfoControl m_User = UserBaseInfoControl.Instance;

    public ViewTests()
    {
        Play.Boot();
    }

    [Fact]
    public void MenuBtnPressedShowsPressedOnlyWhileHeld()
    {
        // The child is named pressed; the component shows or hides this child as the pointer
        // events arrive.
        GameObject pressed = new GameObject("pressed");
        MenuBtnPressed menu = new GameObject("Menu").AddComponent<MenuBtnPressed>();
        pressed.transform.SetParent(menu.transform);
        // A press followed by a release leaves the child hidden. A press shows it, and leaving the
        // button hides it again.
        menu.OnPointerDown(null);
        menu.OnPointerUp(null);
        Assert.False(pressed.activeSelf);
        menu.OnPointerDown(null);
        Assert.True(pressed.activeSelf);
        menu.OnPointerExit(null);
        Assert.False(pressed.activeSelf);
    }

    [Fact]
    public void LuaPublicTestWritesItsLogLine()
    {
        // The test method is passed to Capture as an Action, and its console line is checked.
        Assert.Contains("why why why???", Play.Capture(new GameObject("Lua").AddComponent<LuaPublic>().test));
    }

    [Theory]
    [InlineData(SystemLanguage.Chinese, "解锁需要消耗<color=#fc5e10>5</color>个钥匙")]
    [InlineData(SystemLanguage.English, "Need <color=#fc5e10>5</color> keys to unclock new theme")]
    public void KeyViewsAsksForTheChosenThemesCostInTheSystemLanguage(SystemLanguage language, string tip)
    {
        // With theme 2 chosen and theme 1 current, the tip shows a cost of 5 in the chosen
        // language, and the icon holds theme2's prefab.
        Application.systemLanguage = language;
        m_User.setLockChooseTheme(2);
        m_User.setCurrentTheme(1);
        KeyViews keys = NewKeyViews();
        Assert.Equal(tip, keys.m_TipText.text);
        Assert.NotNull(keys.m_Icon.Find("theme2(Clone)"));
    }

    [Fact]
    public void KeyViewsClickLockUnlocksOnlyWithKeysForTheCost()
    {
        HallViews hall = Play.Hall();
        m_User.setLockChooseTheme(3);
        KeyViews keys = NewKeyViews();
        // Keys are set to exactly 7, and the unlock refuses them. With 8 the unlock succeeds and
        // the hall shows 0, so theme 3 took all 8 keys.
        m_User.AddKeyProp(7 - m_User.getKeyPropNum());
        keys.ClickLock();
        Assert.False(Play.Popped("LockSuceess"));
        m_User.AddKeyProp(1);
        keys.ClickLock();
        Assert.Equal("0", hall.m_KeyNum.text);
        Assert.True(LocalDataManager.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_THEMEUNLOCK + 3, false));
        Assert.True(Play.Popped("LockSuceess"));
    }

    [Fact]
    public void LockSuceessShowsTheIconAndStartClickPlaysTheUnlockedTheme()
    {
        Play.Hall();
        // ThemeViews is hidden first, so StartClick can be seen showing it again.
        ThemeViews.Instance.gameObject.SetActive(false);
        m_User.setCurrentTheme(0);
        m_User.setLockChooseTheme(2);
        LockSuceess dialog = new GameObject("LockSuceess").AddComponent<LockSuceess>();
        dialog.m_Icon = new GameObject("Icon").transform;
        Play.Frames(1);
        // With theme 2 chosen, the icon the dialog shows is theme1(Clone).
        Assert.NotNull(dialog.m_Icon.Find("theme1(Clone)"));
        dialog.StartClick();
        Assert.Equal(2, m_User.getCurrentTheme());
        // StartClick makes the chosen theme current and sets SceneTag to 3.
        Assert.Equal(3, SceneManager.Instance.SceneTag);
        Assert.True(ThemeViews.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void GameMenuViewsStopsTheGameAndLeadsHomeOrToTheSettings()
    {
        GameViews game = Play.Game();
        GameMenuViews menu = new GameObject("GameMenu").AddComponent<GameMenuViews>();
        // One frame lets GameMenuViews start, which shows the game's stop view. onClose hides it,
        // ClickBack loads the SeekTheme scene, and ClickSetting pops GameSetting.
        Play.Frames(1);
        Assert.True(game.m_StopView.activeSelf);
        menu.onClose();
        Assert.False(game.m_StopView.activeSelf);
        menu.ClickBack();
        Assert.Equal("SeekTheme", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        menu.ClickSetting();
        Assert.True(Play.Popped("GameSetting"));
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(3, false)]
    public void ShowHealthPopsTheTipAndStopsOnlyTheGameScene(int sceneTag, bool stopped)
    {
        GameViews game = Play.Game();
        // Both tags pop HealthTip, but only tag 4 also shows the stop view.
        SceneManager.Instance.SceneTag = sceneTag;
        NewButton<ShowHealth>().onClick.Invoke();
        Assert.True(Play.Popped("HealthTip"));
        Assert.Equal(stopped, game.m_StopView.activeSelf);
    }

    [Theory]
    [InlineData(4, false)]
    [InlineData(3, true)]
    public void HealthViewsGivesHealthForTheAdAndClosesItsPage(int sceneTag, bool stillStopped)
    {
        GameViews game = Play.Game();
        game.ShowStopView(true);
        // The stop view is open first. With tag 4 closing the page hides it, and with tag 3 it
        // stays open.
        SceneManager.Instance.SceneTag = sceneTag;
        HealthViews health = new GameObject("HealthTip").AddComponent<HealthViews>();
        Play.Frames(1);
        // After its first frame the page is listed in BackButtonControls.m_SecondType, and OnClose
        // takes it out again.
        Assert.Contains(health.gameObject, BackButtonControls.m_SecondType);
        int before = m_User.getHealthNum();
        health.ShowAD();
        // Watching the ad grants 2 health.
        Assert.Equal(before + 2, m_User.getHealthNum());
        health.OnClose();
        Assert.DoesNotContain(health.gameObject, BackButtonControls.m_SecondType);
        Assert.Equal(stillStopped, game.m_StopView.activeSelf);
    }

    [Fact]
    public void QuickStartgamePopsAdRemoveOnlyWhileAdsAreOn()
    {
        LocalDataManager.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true);
        NewButton<QuickStartgame>().onClick.Invoke();
        Assert.True(Play.Popped("AdRemove"));
        LocalDataManager.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, false);
        // With ads off, a newly built QuickStartgame button hides its own object after one frame.
        Assert.False(NewButton<QuickStartgame>().gameObject.activeSelf);
    }

    [Fact]
    public void AdRewardViewsSpinsHalfATurnEachFifthOfASecond()
    {
        AdRewardViews reward = new GameObject("AdReward").AddComponent<AdRewardViews>();
        reward.m_xuan = new GameObject("xuan");
        Play.Frames(5);
        // After 5 frames the z angle is 360, and after 4 more it is 720, both checked to 2 decimal
        // places.
        Assert.Equal(360f, reward.m_xuan.transform.eulerAngles.z, 2);
        Play.Frames(4);
        Assert.Equal(720f, reward.m_xuan.transform.eulerAngles.z, 2);
    }

    private static KeyViews NewKeyViews()
    {
        KeyViews keys = new GameObject("KeyViews").AddComponent<KeyViews>();
        keys.m_TipText = Play.Text();
        keys.m_Icon = new GameObject("Icon").transform;
        Play.Frames(1);
        return keys;
    }

    private static Button NewButton<T>() where T : MonoBehaviour
    {
        // Puts a Button and T on one object named after T, then runs a frame before returning the
        // button.
        Button button = new GameObject(typeof(T).Name).AddComponent<Button>();
        button.gameObject.AddComponent<T>();
        Play.Frames(1);
        return button;
    }
}
