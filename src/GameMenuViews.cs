using UnityEngine; 
using UnityEngine.UI;

[XLua.Hotfix]
public class GameMenuViews : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
        // Opening the menu shows the stop view; onClose must hide it again.
        GameViews.Instance.ShowStopView(true);
    }

    //返回主页按钮点击
    public void ClickBack()
    {
        SceneManager.Instance.LoadSceneAsync("SeekTheme");
    }

    //设置按钮点击
    public void ClickSetting()
    {
        PopDialogControl.Instance.popSecPageDialog("Prefab/Setting/GameSetting");
     
    }



    // Update is called once per frame
    void Update () {
		
	}
    public void onClose()
    {
        // Pairs with Start; without this call the stop view stays shown.
        GameViews.Instance.ShowStopView(false);
    }
}
