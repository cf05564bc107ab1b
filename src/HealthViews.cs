/*
 * Health panel that lists itself in BackButtonControls.m_SecondType while open and adds two health
 * each time ShowAD is called.
 */
using UnityEngine; 
using UnityEngine.UI;
using System.Collections.Generic;

[XLua.Hotfix]
public class HealthViews : MonoBehaviour {

    // Use this for initialization
    void Start () {
        BackButtonControls.m_SecondType.Add(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
		
	}



    public void ShowAD()
    {

        UserBaseInfoControl.Instance.AddHealth(2);
       
    }

    public void OnClose()
    {
        BackButtonControls.m_SecondType.Remove(gameObject);
        // The stop view is hidden again on close only when the scene tag is 4.
        if (SceneManager.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(false);
        }
    }
}
