/*
 * Turns the bundle file named name + ".json" into a list of rows such as InfoDefine by parsing it
 * as a JSON array, and Init passes on to FileDataManager.
 */
using System.Collections.Generic;
using Engine;
using LitJson;
using Util;

public class ConfigDataManager : Singleton<ConfigDataManager>
{
    public new void Init()
    {
        FileDataManager.Instance.Init();
    }

    public List<T> LoadJson<T>(string name)
    {
        return JsonMapper.ToObject<List<T>>(AssetLoadManager.Instance.GetFileData(name + ".json"));
    }
}

public class InfoDefine
{
    public int themeid;
    public int key;
}

public class LanguageDefine
{
    public int wordid;
}
