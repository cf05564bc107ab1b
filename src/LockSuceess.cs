/*
 * Unlock success panel: it previews the current theme under m_Icon, and StartClick opens the theme
 * chosen for unlock through HallViews.ClickThem.
 */
using UnityEngine; 
using UnityEngine.UI;
public class LockSuceess : MonoBehaviour {
    public Transform m_Icon;
	// Use this for initialization
	void Start () { GameObject theme = (GameObject)Instantiate(ResourcesLoad.Load("Prefab/Ui/Continu/theme" + (UserBaseInfoControl.Instance.getCurrentTheme() + 1)), Vector3.zero, Quaternion.identity);

        theme.SetActive(true);
        // Passing false keeps the prefab's local layout under m_Icon instead of its world
        // placement.
        theme.transform.SetParent(m_Icon.transform, false);
        theme.transform.localScale = Vector3.one;


    }

    // Update is called once per frame
    void Update () {
		
	}

    //开始玩按钮
    public void StartClick()
    {
        HallViews.Instance.ClickThem(UserBaseInfoControl.Instance.getLockChooseTheme());
    }
}
