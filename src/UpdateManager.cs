/*
 * Starts the platform resource load, then initializes ConfigDataManager, in that order.
 */
using UnityEngine;
using Util;

public class UpdateManager : Singleton<UpdateManager>
{
    protected override void Init()
    {
    }
    public void CheckRes()
    {
        LoadResManager.Instance.LoadRes();
        ConfigDataManager.Instance.Init();
    }
}
