/*
 * Reads every asset of one bundle under the streaming-assets folder as text into a shared
 * name-to-text map, which GetFileData and the config loaders read later. InitAssetBundlePath must
 * run before LoadAssetData, and onOver is called synchronously once all names are stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Util;

namespace Engine;

public class AssetLoadManager : Singleton<AssetLoadManager>
{
    // File name -> text of every file loaded from the bundles.
    public Dictionary<string, string> m_DictFileData = new();
    private string m_AssetBundlePath;

    public void InitAssetBundlePath()
    {
        m_AssetBundlePath = Application.streamingAssetsPath + "/";
    }

    public void LoadAssetData(Action onOver, string bundleName)
    {
        AssetBundle bundle = AssetBundle.LoadFromFile(m_AssetBundlePath + bundleName);
        foreach (string name in bundle.GetAllAssetNames())
        {
            m_DictFileData[name] = bundle.LoadAsset<TextAsset>(name).text;
        }
        onOver();
    }

    public string GetFileData(string name)
    {
        // A name that was never loaded throws KeyNotFoundException.
        return m_DictFileData[name];
    }
}
