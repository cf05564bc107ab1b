/*
 * Sets up Unity IAP and grants items when a purchase completes. Start registers thirteen product
 * ids and begins initialization, and OnInitialized keeps the controller and shares it with
 * PurchaseControl. ProcessPurchase maps the product id to an amount from the tables below and adds
 * it through UserBaseInfoControl, or sets the ad flag for "adremove". It then refreshes the views
 * for the current scene.
 */
using UnityEngine.Purchasing;
using UnityEngine;
using DG.Tweening;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    IStoreController controller;

    //道具数量
    int[] healthNum = { 2, 12, 40, 70 };//活力
    /// <summary>
    /// ProcessPurchase reads these tables and healthNum above at indexes 1 to 3 only, matching the
    /// id suffixes 01 to 03; no case uses index 0.
    /// </summary>
    int[] findNum = { 1, 12, 40, 70 };//提示
    int[] iceNum = { 1, 12, 40, 70 };//冰冻
    int[] keyNum = { 5, 220, 700, 1300 };//小钥匙

    void Start()
    {
        ConfigurationBuilder builder;
        var storeName = StandardPurchasingModule.Instance();
        builder = ConfigurationBuilder.Instance(storeName);

        builder.AddProduct("key01", ProductType.NonConsumable);
        builder.AddProduct("key02", ProductType.NonConsumable);
        builder.AddProduct("key03", ProductType.NonConsumable);
        
        // Products
        builder.AddProduct("health01", ProductType.NonConsumable);
        builder.AddProduct("health02", ProductType.NonConsumable);
        builder.AddProduct("health03", ProductType.NonConsumable);

        builder.AddProduct("find01", ProductType.NonConsumable);
        builder.AddProduct("find02", ProductType.NonConsumable);
        builder.AddProduct("find03", ProductType.NonConsumable);

        builder.AddProduct("ice01", ProductType.NonConsumable);
        builder.AddProduct("ice02", ProductType.NonConsumable);
        builder.AddProduct("ice03", ProductType.NonConsumable);

        builder.AddProduct("adremove", ProductType.NonConsumable);
        
        // The zero-length interval moves initialization into a later DOTween update instead of
        // running it inside Start.
        DOTween.Sequence().AppendInterval(0).AppendCallback(delegate
        {
            UnityPurchasing.Initialize(this, builder);
        });    

    }
    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        // Until this runs, PurchaseControl.OnPurchaseClicked has no controller and does nothing.
        PurchaseControl.Instance.setController(controller);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("zhifuchenggong::::" + e.purchasedProduct.definition.id);
        // For example, key02 adds keyNum[2], which is 700. An id that matches no case grants
        // nothing but still refreshes the views.
        switch (e.purchasedProduct.definition.id)
        {
            case "key01":
                UserBaseInfoControl.Instance.AddKeyProp(keyNum[1]);
                break;
            case "key02":
                UserBaseInfoControl.Instance.AddKeyProp(keyNum[2]);
                break;
            case "key03":
                UserBaseInfoControl.Instance.AddKeyProp(keyNum[3]);
                break;
            case "health01":
                UserBaseInfoControl.Instance.AddHealth(healthNum[1]);
                break;
            case "health02":
                UserBaseInfoControl.Instance.AddHealth(healthNum[2]);
                break;
            case "health03":
                UserBaseInfoControl.Instance.AddHealth(healthNum[3]);
                break;
            case "find01":
                UserBaseInfoControl.Instance.AddFindProp(findNum[1]);
                break;
            case "find02":
                UserBaseInfoControl.Instance.AddFindProp(findNum[2]);
                break;
            case "find03":
                UserBaseInfoControl.Instance.AddFindProp(findNum[3]);
                break;
            case "ice01":
                UserBaseInfoControl.Instance.AddIceProp(iceNum[1]);
                break;
            case "ice02":
                UserBaseInfoControl.Instance.AddIceProp(iceNum[2]);
                break;
            case "ice03":
                UserBaseInfoControl.Instance.AddIceProp(iceNum[3]);
                break;
            case "adremove":
                LocalDataManager.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, false);
                if (SceneManager.Instance.SceneTag == 2)
                {
                    HallViews.Instance.RefreshQuickMenu();
                }
                break;
        }
    
        RefreshView();
        // Complete tells Unity IAP that the purchase is finished, so it is not delivered again as
        // pending.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshView()
    {
        // Closing comes first, so in scene tag 4 the stop view is hidden before prop counts are
        // redrawn.
        OnClose();
        if (SceneManager.Instance.SceneTag == 4)
        {
            GameViews.Instance.RefreshPropNum();
        }

        // Tags 2 and 3 refresh both the theme prop counts and the hall key count.
        if (SceneManager.Instance.SceneTag == 3 || SceneManager.Instance.SceneTag == 2)
        {
            ThemeViews.Instance.RefreshPropNum();
            HallViews.Instance.RefreshKeyNum();
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnClose()
    {
        if (SceneManager.Instance.SceneTag == 4)
        {
            GameViews.Instance.ShowStopView(false);
        }
    }


    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        // A failed purchase also closes the stop view in scene tag 4, then logs the reason.
        OnClose();
        MyDebug.Log(r.ToString());
    }

    public void OnPurchaseClicked(string productId)
    {
        // Deferred through a zero-length DOTween sequence, like initialization in Start.
        DOTween.Sequence().AppendInterval(0).AppendCallback(delegate
        {
            controller.InitiatePurchase(productId);
        });
    }
}
