using UnityEngine; 
using UnityEngine.UI;
using DG.Tweening;

public class AdRewardViews : MonoBehaviour {

    /// <summary>
    /// Spun endlessly: each 0.2 s adds 180 degrees, so one turn takes 0.4 s.
    /// </summary>
    public GameObject m_xuan;
    //显示数量
    public Text m_Num;
	// Use this for initialization
	void Start () {
        //旋转动画
        m_xuan.transform.DORotate(new Vector3(0f, 0f, 180), 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
