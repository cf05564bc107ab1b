/*
 * Starts loading asset data from the bundle folder chosen for the running platform. When
 * AssetLoadManager calls back, it loads the CSV tables and marks loading complete.
 */
using Util;
using UnityEngine;
using Engine;

public class LoadResManager : Singleton<LoadResManager>
{
    public bool m_bLoadRes;
    public bool m_bComplete;

    protected override void Init()
    {

    }
    public void LoadRes()
    {
        AssetLoadManager.Instance.InitAssetBundlePath();

        // The macOS editor and player and the iPhone use the iOS folder, Android uses its own, and
        // every other platform, including the Windows editor, uses the Windows folder.
        if (Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AssetLoadManager.Instance.LoadAssetData(LoadCsvOver, "AssetbundlesIOS");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            AssetLoadManager.Instance.LoadAssetData(LoadCsvOver, "AssetbundlesAndroid");
        }
        else
        {
            AssetLoadManager.Instance.LoadAssetData(LoadCsvOver, "AssetbundlesWindow");
        }


        if (!m_bLoadRes)
        {
            m_bLoadRes = true;
        }
    }

    private void LoadCsvOver()
    {
        DictMgr.Instance.LoadCSVData();
        m_bComplete = true;
     
    }
}
