/*
 * Holds the store controller that PurchaseManager passes in once Unity IAP has initialized, and
 * starts purchases through it.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseControl : ControlsBase<PurchaseControl>
{
    private bool m_isInit = false;
    private IStoreController controller;

    public void setController(IStoreController controller)
    {
        this.controller = controller;
    }
    public IStoreController getController()
    {
        return controller;
    }
    public void OnPurchaseClicked(string productId)
    {
        // Clicks before initialization do nothing.
        if(controller!=null)
        {
            MyDebug.Log("ceshi2:" + "ProductId:" + productId);
            controller.InitiatePurchase(productId);
        }       
    }
}
