/*
 * Gives key names and typed access to values kept in PlayerPrefs. Bools are stored as the ints 1
 * or 0, and every set is written out at once through Save.
 */
using UnityEngine;
using Util;

public class LocalDataDefine
{
    public const string LOCAL_KEY_FREEADS = "FreeAds";
    public const string LOCAL_KEY_HEALTH = "Health";
    public const string LOCAL_KEY_KEYPROP = "KeyProp";
    public const string LOCAL_KEY_FINDPROP = "FindProp";
    public const string LOCAL_KEY_ICEPROP = "IceProp";
    // Followed by the theme number.
    public const string LOCAL_KEY_THEMEUNLOCK = "ThemeUnlock";
}

public class LocalDataManager : Singleton<LocalDataManager>
{
    /// <summary>
    /// Any stored value other than 1 reads as false, so a stored 2 gives false; the default true
    /// maps to 1.
    /// </summary>
    public bool getBoolValue(string key, bool defaultValue) => getIntValue(key, defaultValue ? 1 : 0) == 1;

    public void setBoolValue(string key, bool value) => setIntValue(key, value ? 1 : 0);

    public int getIntValue(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);

    public void setIntValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
