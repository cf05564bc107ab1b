/*
 * Hall screen. Awake publishes the instance and sets SceneTag to 2, and Start shows the saved key
 * count. The other methods spend keys to unlock a theme, show the ad-remove button from its saved
 * flag, or open the theme panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallViews : MonoBehaviour
{
    public static HallViews Instance;
    public Text m_KeyNum;
    public GameObject m_QuickMenuAdRemove;

    void Awake()
    {
        Instance = this;
        SceneManager.Instance.SceneTag = 2;
    }

    void Start()
    {
        RefreshKeyNum();
    }

    public void RefreshKeyNum()
    {
        m_KeyNum.text = UserBaseInfoControl.Instance.getKeyPropNum().ToString();
    }

    public void RefreshQuickMenu()
    {
        m_QuickMenuAdRemove.SetActive(LocalDataManager.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true));
    }

    public void LockSuceess(int theme)
    {
        // theme is used as a position in the info list, not matched against themeid. Its key cost
        // is taken from the saved count, so 5 keys and a cost of 3 leave 2.
        UserBaseInfoControl.Instance.AddKeyProp(-UserBaseInfoControl.Instance.getInfoData()[theme].key);
        LocalDataManager.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_THEMEUNLOCK + theme, true);
        RefreshKeyNum();
        PopDialogControl.Instance.popSecPageDialog("Prefab/Ui/Continu/LockSuceess");
    }

    public void ClickThem(int theme)
    {
        UserBaseInfoControl.Instance.setCurrentTheme(theme);
        SceneManager.Instance.SceneTag = 3;
        ThemeViews.Instance.gameObject.SetActive(true);
    }
}
