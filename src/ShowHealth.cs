using UnityEngine; 
using UnityEngine.UI;

[XLua.Hotfix]
public class ShowHealth : MonoBehaviour {

    // Use this for initialization
    void Start () {
        gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClick);
    }

    public void onClick()
    {
        // The stop view is shown only in scene tag 4; HealthViews.OnClose hides it under the same
        // check.
        if (SceneManager.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(true);
        }
        PopDialogControl.Instance.popSecPageDialog("Prefab/Health/HealthTip");
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
