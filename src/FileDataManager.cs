/*
 * Builds lookup tables from JSON config data. Init loads the "info" list, hands it to
 * UserBaseInfoControl and indexes it by themeid, then indexes the "languageinfo" list by wordid.
 * LoadDataByItemId reads a nested table whose groups are keyed by the first digit of an item id.
 */
using System.Collections.Generic;
using UnityEngine;
using Util;
using UnityEngine.UI;



public class FileDataManager : Singleton<FileDataManager> {


    public Dictionary<int, InfoDefine> m_DictInfoData = new Dictionary<int, InfoDefine>();
    public Dictionary<int, LanguageDefine> m_DictLanguageData = new Dictionary<int, LanguageDefine>();
    public Dictionary<int, Dictionary<int, object>> m_DictAllFileData = new Dictionary<int, Dictionary<int, object>>();

    public FileDataManager()
    {

    }
    public void Init()
    {
        LoadInfoData();
        LoadLanguageData();
    }

    private void LoadInfoData()
    {
        List<InfoDefine> dataInfoList = ConfigDataManager.Instance.LoadJson<InfoDefine>("info");
        UserBaseInfoControl.Instance.setInfoData(dataInfoList);
        for (int i = 0; i < dataInfoList.Count; i++)
        {
            InfoDefine data = dataInfoList[i];
            // Dictionary.Add throws on a repeated themeid, so each theme id may appear only once;
            // the same holds for wordid below.
            m_DictInfoData.Add(dataInfoList[i].themeid, data);
        }
    }

    void LoadLanguageData()
    {
        List<LanguageDefine> dataLanguageList = ConfigDataManager.Instance.LoadJson<LanguageDefine>("languageinfo");
        for (int i = 0; i < dataLanguageList.Count; i++)
        {
            LanguageDefine data = dataLanguageList[i];
            m_DictLanguageData.Add(dataLanguageList[i].wordid, data);
        }
    }
    public T LoadDataByItemId<T>(int itemId) 
    {
        int index = itemId;
         string cIndex = index.ToString();
        // Item 30125 gives "3", so the lookup is m_DictAllFileData[3][30125]. A missing group
        // returns default, a missing item in a present group throws, and a negative id fails when
        // "-" is parsed.
        cIndex = cIndex.Substring(0, 1);
        index =  int.Parse(cIndex);
        if (m_DictAllFileData.ContainsKey(index))
        {
            return (T)m_DictAllFileData[index][itemId];
        }
        return default(T);    
    }
}
