/*
 * Drives the shop, statue and in-app purchase screens with scripted clicks and waits. It then
 * checks diamond balances, the cash-board factor and what PlayerPrefs keep across a restart. Every
 * test but the confirm-dialog one runs the tutorial first, so the tower starts from its state
 * after the guide. The statue tests first fill the tower to its last floor, where the statue
 * button appears. The in-app tests depend on Store.PayNextPurchase: a purchase made without
 * calling it first fails, and one made after the call is paid.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Statues, the shop and in-app purchases.</summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// Path prefix shared by every StatueMenu lookup in this class.
    /// </summary>
    const string Statues = "Canvas/StatueMenu/";

    /// <summary>
    /// Calls Game.NewShaft once for each floor between the current count and Game.MaxShaftNumber,
    /// so the tower ends on its last floor. The short wait lets the scene show the roof and the
    /// statue button.
    /// </summary>
    void LastFloor()
    {
        for (int i = Game.m_TotalShaftNumber; i < Game.MaxShaftNumber; i++) Game.NewShaft(false);
        Play("wait 0.1");
    }

    /// <summary>
    /// Each built statue is spawned under this point, so its childCount tells how many statues
    /// stand on the roof.
    /// </summary>
    static Transform SpawnPoint { get { return Host.Find("ScrollView/Content/Tower/ExtentPoint/TopMost/StatueSpawnPoint").transform; } }

    [Fact]
    public void StatuesAreBuiltWithDiamondsAndTheOneInUseGivesItsFactor()
    {
        Start();
        Tutorial();
        LastFloor();
        PlayerPrefsExt.SetInt(Key.GOOD_RATE_COUNT, 2);
        Game.TotalSuperCash = 150;
        Play("click ScrollView/Content/Tower/ExtentPoint/TopMost/StatueButton");
        Assert.Equal("StatueMenu", MenuController.Current.name);
        Assert.Equal(new[] { "20", "100", "300", "800" }, new[] { 1, 2, 3, 4 }.Select(i => Text(Statues + "Statue" + i + "/Price")));
        Assert.Equal(new[] { "10%", "50%", "100%", "200%" }, new[] { 1, 2, 3, 4 }.Select(i => Text(Statues + "Statue" + i + "/CashUp")));
        // Statue2 costs 100 of the 150 diamonds, which leaves 50. Its 50% bonus shows on the cash
        // board as ×1.5.
        Play("click " + Statues + "Statue2/Build", "wait 1");
        Assert.Equal(50, Game.TotalSuperCash);
        Assert.Equal("×1.5", Text("Canvas/TopPanel/CashBoard/Factor"));
        Assert.Equal(1, SpawnPoint.childCount);
        Assert.False(Host.Find(Statues + "Statue2/Build").activeSelf);
        Assert.False(Host.Find("ScrollView/Content/Tower/ExtentPoint/TopMost/StatueButton").activeSelf);
        // Statue4 costs 800, more than the 50 diamonds left, so the click opens the CashLessDialog
        // instead of building.
        Play("click ScrollView/Content/Tower/ExtentPoint/TopMost/StatueConfigButton", "click " + Statues + "Statue4/Build");
        Assert.Equal("CashLessDialog", MenuController.Current.name);
        // Building Statue1 puts it in use in place of Statue2, and its 10% bonus gives ×1.1.
        Play("click ScrollView/Content/Tower/ExtentPoint/TopMost/StatueConfigButton", "click " + Statues + "Statue1/Build");
        Assert.Equal("×1.1", Text("Canvas/TopPanel/CashBoard/Factor"));
        // Use switches back to the already built Statue2 without paying again.
        Play("click ScrollView/Content/Tower/ExtentPoint/TopMost/StatueConfigButton", "click " + Statues + "Statue2/Use");
        Assert.Equal("×1.5", Text("Canvas/TopPanel/CashBoard/Factor"));
        Assert.Equal(2, PlayerPrefsExt.For("Country1").GetInt(Key.STATUE));
        Assert.Equal(Statue.STATE.INUSE, PlayerPrefsExt.For("Country1").GetInt(Key.STATUE + "1"));
        // After the restart, the factor and the statue on the roof both come back from the
        // Country1 prefs.
        Restart();
        Assert.Equal(1.5f, Find<CashBoard>("Canvas/TopPanel/CashBoard").Factor);
        Assert.Equal(1, SpawnPoint.childCount);
        OpenMap();
        Assert.True(Host.Find("WorldMap/ScrollView/Content/Country1/Statue").activeSelf);
        // Unuse takes the statue off the roof, sets the factor back to 1 and stores 0 as the
        // statue in use.
        Play("click WorldMap/Close", "click ScrollView/Content/Tower/ExtentPoint/TopMost/StatueConfigButton", "click " + Statues + "Current/Unuse", "wait 0.1");
        Assert.Equal(1f, Find<CashBoard>("Canvas/TopPanel/CashBoard").Factor);
        Assert.Equal(0, SpawnPoint.childCount);
        Assert.Equal(0, PlayerPrefsExt.For("Country1").GetInt(Key.STATUE));
    }

    [Fact]
    public void ABuiltStatueStopsOnTheRoof()
    {
        Start();
        Tutorial();
        LastFloor();
        Game.TotalSuperCash = 20;
        // 20 diamonds pay exactly for Statue1. After 3 s its Rigidbody2D is expected to be
        // kinematic, meaning it has come to rest on the roof.
        Play("click ScrollView/Content/Tower/ExtentPoint/TopMost/StatueButton", "click " + Statues + "Statue1/Build", "wait 3");
        Assert.True(SpawnPoint.GetComponentInChildren<Rigidbody2D>().isKinematic);
    }

    [Fact]
    public void ACashGoodSellsTheCashItsDiamondsBuyAfterTheConfirmDialog()
    {
        Start();
        Tutorial();
        // 10 cash from the tutorial plus 190 makes exactly the 200 that floor 2 costs, so the bank
        // ends at 0, as checked later.
        Game.AddCash(190);
        Play("click ScrollView/Content/Tower/ExtentPoint/TopMost/NewShaftButton");
        // The test expects the conversion rate to be 4000 / 80 = 50 cash per diamond once floor 2
        // is built.
        Assert.Equal(4000.0 / 80, PlayerPrefsExt.GetDouble(Key.CONVERT_RATE));
        Game.TotalSuperCash = 60;
        Game.BottomBar.ShowButton(BottomBarController.BTN_STORE);
        Play("click BottomBar/StoreButton", "wait 0.1");
        // The Cash10 pack trades 10 diamonds at that rate: 10 × 50 = 500 cash.
        Assert.Equal("500", Text("Canvas/ShopMenu/Cash10/Cash"));
        Play("click Canvas/ShopMenu/Cash10/Buy");
        Assert.Equal("PurchaseConfirmDialog", MenuController.Current.name);
        Assert.Equal("Pay 10", Text("Canvas/PurchaseConfirmDialog/Price"));
        // The diamonds drop from 60 to 50 at once, but the cash reaches the bank only after the 2
        // s wait.
        Play("click Canvas/PurchaseConfirmDialog/Confirm");
        Assert.Equal(50, Game.TotalSuperCash);
        Assert.Equal(0, Game.TotalCash);
        Play("wait 2");
        Assert.Equal(500, Game.TotalCash);
        // Income2x1h costs 20 diamonds, taking 50 down to 30. The factor becomes ×2 and the timer
        // reads just under one hour after the 1.1 s wait.
        Play("click BottomBar/StoreButton", "wait 0.1", "click Canvas/ShopMenu/Income2x1h/Buy", "click Canvas/PurchaseConfirmDialog/Confirm", "wait 1.1");
        Assert.Equal(30, Game.TotalSuperCash);
        Assert.Equal("×2", Text("Canvas/TopPanel/CashBoard/Factor"));
        Assert.StartsWith("59 m 5", Text("Canvas/TopPanel/CashBoard/Timer"));
        // The remaining 30 diamonds are too few for Income3x4h, so the CashLessDialog opens.
        Play("click BottomBar/StoreButton", "wait 0.1", "click Canvas/ShopMenu/Income3x4h/Buy");
        Assert.Equal("CashLessDialog", MenuController.Current.name);
    }

    [Fact]
    public void TheStoreStandInAnswersUnpaidAndNothingIsGranted()
    {
        Start();
        Tutorial();
        // ShowButton makes the IAP button clickable at this early point in the game.
        Game.BottomBar.ShowButton(BottomBarController.BTN_IAP);
        // PayNextPurchase was not called, so this purchase comes back unpaid. IsPurchasing stays
        // true while it is pending and is cleared within 1 s, when the failure alert appears.
        Play("click BottomBar/IAPButton", "wait 0.1", "click Canvas/IAPMenu/Diamonds100/Buy");
        Assert.True(IAPMenu.IsPurchasing);
        Play("wait 1");
        Assert.False(IAPMenu.IsPurchasing);
        Assert.Equal("Purchase failed.", Text("Canvas/AlertMessage/Message"));
        // Nothing is granted on failure: diamonds stay 0, the factor stays 1 and the IAP.INCx2
        // flag stays false.
        Play("click Canvas/IAPMenu/IncomeX2Forever/Buy", "wait 2");
        Assert.Equal(0, Game.TotalSuperCash);
        Assert.Equal(1f, Find<CashBoard>("Canvas/TopPanel/CashBoard").Factor);
        Assert.False(PlayerPrefsExt.GetBool("IAP.INCx2"));
    }

    [Fact]
    public void APaidPackBringsItsDiamondsAndPaidX2ForeverDoublesBothBoardsForGood()
    {
        Start();
        Tutorial();
        Game.BottomBar.ShowButton(BottomBarController.BTN_IAP);
        // PayNextPurchase covers only the next purchase, so it is called again before the second
        // one.
        Store.PayNextPurchase();
        Play("click BottomBar/IAPButton", "wait 0.1", "click Canvas/IAPMenu/Diamonds500/Buy", "wait 3");
        Assert.Equal(500, Game.TotalSuperCash);
        Store.PayNextPurchase();
        Play("click BottomBar/IAPButton", "wait 0.1", "click Canvas/IAPMenu/IncomeX2Forever/Buy", "wait 1.1");
        // The permanent x2 doubles both the CashBoard and the IdleCashBoard.
        Assert.Equal(2f, Find<CashBoard>("Canvas/TopPanel/CashBoard").Factor);
        Assert.Equal(2f, Find<IdleCashBoard>("Canvas/TopPanel/IdleCashBoard").Factor);
        // The x2 survives a restart. Its Buy button is then hidden, and clicking Bought only shows
        // an alert.
        Restart();
        Assert.Equal(2f, Find<CashBoard>("Canvas/TopPanel/CashBoard").Factor);
        Game.BottomBar.ShowButton(BottomBarController.BTN_IAP);
        Play("click BottomBar/IAPButton", "wait 0.1");
        Assert.False(Host.Find("Canvas/IAPMenu/IncomeX2Forever/Buy").activeSelf);
        Play("click Canvas/IAPMenu/IncomeX2Forever/Bought");
        Assert.Equal("Cash x2 is already in effect.", Text("Canvas/AlertMessage/Message"));
    }

    [Fact]
    public void TheConfirmDialogRunsItsCallbackOnlyOnConfirm()
    {
        Start();
        int calls = 0;
        // Close must not run the callback. Confirm runs it exactly once and hides the dialog.
        PurchaseConfirmDialog.Create(null, "Pay 1", "brief", () => calls++).Show();
        Play("wait 0.1", "click Canvas/PurchaseConfirmDialog/Close");
        Assert.Equal(0, calls);
        PurchaseConfirmDialog.Create(null, "Pay 1", "brief", () => calls++).Show();
        Play("wait 0.1", "click Canvas/PurchaseConfirmDialog/Confirm");
        Assert.Equal(1, calls);
        Assert.False(Host.Find("Canvas/PurchaseConfirmDialog").activeSelf);
    }
}
