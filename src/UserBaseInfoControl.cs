/*
 * Player state for the hall and the game. Theme info rows and the current or lock-chosen theme
 * stay in memory. Health, key, find and ice counts go through LocalDataManager to PlayerPrefs, and
 * each defaults to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserBaseInfoControl : ControlsBase<UserBaseInfoControl>
{
    private List<InfoDefine> m_InfoData;
    private int m_CurrentTheme;
    private int m_LockChooseTheme;

    /// <summary>
    /// Kept by reference, so getInfoData returns this same list, which HallViews.LockSuceess
    /// indexes by theme.
    /// </summary>
    public void setInfoData(List<InfoDefine> infoData) => m_InfoData = infoData;

    public List<InfoDefine> getInfoData() => m_InfoData;

    // "C" for Chinese, "E" for any other language.
    public string getLanguage() => Application.systemLanguage == SystemLanguage.Chinese ? "C" : "E";

    public int getCurrentTheme() => m_CurrentTheme;

    public void setCurrentTheme(int theme) => m_CurrentTheme = theme;

    public int getLockChooseTheme() => m_LockChooseTheme;

    public void setLockChooseTheme(int theme) => m_LockChooseTheme = theme;

    public void AddHealth(int num) => AddNum(LocalDataDefine.LOCAL_KEY_HEALTH, num);

    public int getHealthNum() => LocalDataManager.Instance.getIntValue(LocalDataDefine.LOCAL_KEY_HEALTH, 0);

    public void AddKeyProp(int num) => AddNum(LocalDataDefine.LOCAL_KEY_KEYPROP, num);

    public int getKeyPropNum() => LocalDataManager.Instance.getIntValue(LocalDataDefine.LOCAL_KEY_KEYPROP, 0);

    public void AddFindProp(int num) => AddNum(LocalDataDefine.LOCAL_KEY_FINDPROP, num);

    public int getFindPropNum() => LocalDataManager.Instance.getIntValue(LocalDataDefine.LOCAL_KEY_FINDPROP, 0);

    public void AddIceProp(int num) => AddNum(LocalDataDefine.LOCAL_KEY_ICEPROP, num);

    public int getIcePropNum() => LocalDataManager.Instance.getIntValue(LocalDataDefine.LOCAL_KEY_ICEPROP, 0);

    /// <summary>
    /// Read, add, then write, so a negative num spends: 5 keys with AddKeyProp(-3) stores 2.
    /// </summary>
    private void AddNum(string key, int num) => LocalDataManager.Instance.setIntValue(key, LocalDataManager.Instance.getIntValue(key, 0) + num);
}
