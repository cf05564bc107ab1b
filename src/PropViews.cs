using UnityEngine;
using UnityEngine.UI;

// The prop counts shown by the game's and the theme panel's views.
public class PropViews : MonoBehaviour
{
    public Text m_HealthNum;
    public Text m_FindNum;
    public Text m_IceNum;

    void Start()
    {
        RefreshPropNum();
    }

    public void RefreshPropNum()
    {
        m_HealthNum.text = UserBaseInfoControl.Instance.getHealthNum().ToString();
        m_FindNum.text = UserBaseInfoControl.Instance.getFindPropNum().ToString();
        m_IceNum.text = UserBaseInfoControl.Instance.getIcePropNum().ToString();
    }
}
