/*
 * Unlock prompt: on start it writes the key cost of the theme chosen for unlock, in Chinese when
 * the language is "C" and in English otherwise. It also places a preview of the current theme
 * under m_Icon, and ClickLock hands the unlock to HallViews once enough keys are held.
 */
using UnityEngine; 
using UnityEngine.UI;

public class KeyViews : MonoBehaviour {

    //显示消息
    public Text m_TipText;

    public Transform m_Icon;
	// Use this for initialization
	void Start () {

        if (UserBaseInfoControl.Instance.getLanguage() == "C")
        {
            m_TipText.text = "解锁需要消耗<color=#fc5e10>" + UserBaseInfoControl.Instance.getInfoData()[UserBaseInfoControl.Instance.getLockChooseTheme()].key +"</color>个钥匙";
        }
        else
        {
            m_TipText.text = "Need <color=#fc5e10>" + UserBaseInfoControl.Instance.getInfoData()[UserBaseInfoControl.Instance.getLockChooseTheme()].key + "</color> keys to unclock new theme";
        }
        // Prefab names count from one, so current theme 0 loads theme1.
        GameObject theme = (GameObject)Instantiate(ResourcesLoad.Load("Prefab/Ui/Continu/theme"+(UserBaseInfoControl.Instance.getCurrentTheme()+1)), Vector3.zero, Quaternion.identity);

        theme.SetActive(true);
        theme.transform.SetParent(m_Icon.transform, false);
        theme.transform.localScale = Vector3.one;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ClickLock()
    {
        // Equal counts pass, so a cost of 3 with 3 keys unlocks; with fewer keys the click does
        // nothing.
        if (UserBaseInfoControl.Instance.getInfoData()[UserBaseInfoControl.Instance.getLockChooseTheme()].key <= UserBaseInfoControl.Instance.getKeyPropNum())
        {
           
            HallViews.Instance.LockSuceess(UserBaseInfoControl.Instance.getLockChooseTheme());
        }

       
    }
}
