/*
 * Checks that the data loaded when the test run boots is in place, and that LoadRes picks its
 * bundle folder by platform. Each test boots first. The theory points streamingAssetsPath at a
 * temporary folder holding one items.csv, and it switches Application.platform only around the
 * LoadRes call.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests
{
    public DataTests()
    {
        Play.Boot();
    }

    [Fact]
    public void CheckResLoadsThemesWordsAndItems()
    {
        Assert.True(LoadResManager.Instance.m_bComplete);
        Assert.Equal(5, FileDataManager.Instance.m_DictInfoData[2].key);
        Assert.Equal(3, FileDataManager.Instance.m_DictLanguageData[3].wordid);
        Assert.Equal("find", FileDataManager.Instance.LoadDataByItemId<Dictionary<string, string>>(1002)["name"]);
        // An item id that is not in the loaded data yields null rather than throwing.
        Assert.Null(FileDataManager.Instance.LoadDataByItemId<Dictionary<string, string>>(9001));
    }

    [Theory]
    [InlineData(RuntimePlatform.OSXEditor, "AssetbundlesIOS")]
    [InlineData(RuntimePlatform.Android, "AssetbundlesAndroid")]
    public void LoadResReadsThePlatformsBundle(RuntimePlatform platform, string bundle)
    {
        // The OSXEditor case expects the AssetbundlesIOS folder, so the editor on a Mac reads the
        // iOS bundle.
        Application.streamingAssetsPath = Play.Folder(bundle + "/items.csv", "itemid,name\n5001," + bundle);
        RuntimePlatform own = Application.platform;
        Application.platform = platform;
        LoadResManager.Instance.LoadRes();
        // The platform is put back right after LoadRes, so later tests see the real value.
        Application.platform = own;
        Assert.Equal(bundle, FileDataManager.Instance.LoadDataByItemId<Dictionary<string, string>>(5001)["name"]);
    }
}
