/*
 * Button that opens the AdRemove dialog, kept only while the free-ads flag reads true.
 */
using UnityEngine; 
using UnityEngine.UI;

[XLua.Hotfix]
public class QuickStartgame : MonoBehaviour {

    void Start () {
        if (LocalDataManager.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true))
        {
            gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
        }
        else
        {
            // Otherwise the whole object is hidden, and no click listener is ever added.
            gameObject.SetActive(false);
        }
    }




    private void OnClick()
    {
        PopDialogControl.Instance.popSecPageDialog("Prefab/Guild/AdRemove");
    
    }
}
