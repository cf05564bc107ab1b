using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    private readonly PurchaseManager m_Store;
    private readonly UserBaseInfoControl m_User = UserBaseInfoControl.Instance;

    public StoreTests()
    {
        Play.Boot();
        PurchaseControl.Instance.setController(null);
        m_Store = new GameObject("Store").AddComponent<PurchaseManager>();
        Play.Frames(2);
    }

    private PurchaseProcessingResult Paid(string product) => m_Store.ProcessPurchase(new PurchaseEventArgs(new Product(product)));

    [Fact]
    public void StoreStartsAndPurchaseControlHoldsItsController()
    {
        // The controller was cleared in the constructor, so a non-null one here must come from the
        // new store.
        Assert.NotNull(PurchaseControl.Instance.getController());
    }

    [Fact]
    public void BuyingIsRefusedAndGrantsNothing()
    {
        GameViews game = Play.Game();
        game.ShowStopView(true);
        int keys = m_User.getKeyPropNum();
        // Two requests are made, one through the manager and one through PurchaseControl, with a
        // frame in between. Each must log PaymentDeclined.
        string log = Play.Capture(() =>
        {
            m_Store.OnPurchaseClicked("key01");
            Play.Frames(1);
            PurchaseControl.Instance.OnPurchaseClicked("health01");
        });
        // The number of Split pieces minus one is the number of times the word occurs.
        Assert.Equal(2, log.Split("PaymentDeclined").Length - 1);
        Assert.False(game.m_StopView.activeSelf);
        Assert.Equal(keys, m_User.getKeyPropNum());
    }

    [Fact]
    public void PaidPurchasesGrantTheirPropsAndRefreshTheHall()
    {
        HallViews hall = Play.Hall();
        string[] keys = { LocalDataDefine.LOCAL_KEY_KEYPROP, LocalDataDefine.LOCAL_KEY_HEALTH, LocalDataDefine.LOCAL_KEY_FINDPROP, LocalDataDefine.LOCAL_KEY_ICEPROP };
        string[] products = { "key", "health", "find", "ice" };
        // i / 3 picks the product and its key, and i % 3 + 1 picks the tier. For example, i = 4
        // buys health02 and expects +40, and i = 1 buys key02 and expects +700.
        for (int i = 0; i < 12; i++)
        {
            int before = LocalDataManager.Instance.getIntValue(keys[i / 3], 0);
            Assert.Equal(PurchaseProcessingResult.Complete, Paid(products[i / 3] + "0" + (i % 3 + 1)));
            Assert.Equal(before + (i < 3 ? new[] { 220, 700, 1300 } : new[] { 12, 40, 70 })[i % 3], LocalDataManager.Instance.getIntValue(keys[i / 3], 0));
        }
        // The last purchases must also have refreshed the hall's key text and the theme panel's
        // ice text.
        Assert.Equal(m_User.getKeyPropNum().ToString(), hall.m_KeyNum.text);
        Assert.Equal(m_User.getIcePropNum().ToString(), ThemeViews.Instance.m_IceNum.text);
    }

    [Fact]
    public void PaidAdRemovalHidesTheQuickMenuButtonInTheHall()
    {
        HallViews hall = Play.Hall();
        // Ads are turned on first, so the purchase is seen turning the flag off and hiding the
        // quick menu button.
        LocalDataManager.Instance.setBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true);
        Paid("adremove");
        Assert.False(LocalDataManager.Instance.getBoolValue(LocalDataDefine.LOCAL_KEY_FREEADS, true));
        Assert.False(hall.m_QuickMenuAdRemove.activeSelf);
    }

    [Fact]
    public void PaidPurchaseInTheGameRefreshesItsPropsAndClosesTheStopView()
    {
        GameViews game = Play.Game();
        game.ShowStopView(true);
        // A purchase during the game refreshes m_FindNum and hides the stop view that was shown
        // first.
        Paid("find01");
        Assert.Equal(m_User.getFindPropNum().ToString(), game.m_FindNum.text);
        Assert.False(game.m_StopView.activeSelf);
    }
}
