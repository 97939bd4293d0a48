/*
 * Drives the game through the shared test host and checks its ad and remove-ads behaviour using
 * three things: what the scripts print to Output, PlayerPrefs, and which objects remain. Each test
 * starts on a fresh device. Restart keeps PlayerPrefs, so a purchase saved in one run can be
 * checked in the next. Ad calls are counted by their printed text, such as "showInsert()".
 */
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Counts the occurrences of text in everything printed so far. Each search resumes one
    /// character after the last match, so overlapping matches count too. An empty Output gives 0.
    /// </summary>
    int Count(string text)
    {
        string output = Output.ToString();
        int count = 0;
        for (int i = output.IndexOf(text); i >= 0; i = output.IndexOf(text, i + 1)) count++;
        return count;
    }

    [Fact]
    public void AnObjectWithInertEnableShowsAnAdOnceOpenedMoreOftenThanStartAdtime()
    {
        Start();
        // Three open-and-close rounds of the Millers popup show no ad; the fourth opening is the
        // first to show one.
        for (int i = 0; i < 3; i++) Do("tap Canvas/MillersButton", "tap Canvas/MillersPopUp/Close");
        Assert.Equal(0, Count("showInsert()"));
        Do("tap Canvas/MillersButton");
        Assert.Equal(1, Count("showInsert()"));
    }

    [Fact]
    public void AdOnlyObjectsHideWhenGgtypeIsZero()
    {
        // The change runs after the map's objects are built but before they wake, so the ad
        // objects see ggtype 0 from their start.
        Start(() => Find("ADManager").GetComponent<ADManager>().ggtype = 0);
        Do("wait 0.02");
        Assert.Null(Find("Canvas/AdBanner"));
    }

    [Fact]
    public void TheChinaBuildShowsMoreAndThePrivacyPolicyAndHidesTheRemoveAdsButton()
    {
        Start();
        Assert.Null(Find("Canvas/More"));
        Assert.NotNull(Find("PayManager/Canvas/adbtn"));

        // Restart keeps PlayerPrefs but builds the objects again, this time with isGuoNei set
        // before they wake.
        Restart(() => Find("ADManager").GetComponent<ADManager>().isGuoNei = true);
        Assert.Null(Find("PayManager/Canvas/adbtn"));
        Do("tap Canvas/More", "tap Canvas/Privacy");
        Assert.Equal(1, Count(".more()"));
        Assert.Equal(1, Count(".yizc()"));
    }

    [Fact]
    public void AnUnpaidRemoveAdsOrderLeavesTheButtonsAndRunsTheFailCallback()
    {
        Start();
        bool failed = false;
        Do("tap PayManager/Canvas/adbtn");
        Assert.NotNull(Find("PayManager/Canvas/noadtip"));
        // The order is started directly with an empty success callback and a fail callback; the
        // short wait lets the unpaid result arrive.
        PayManager._instance.pay(0, 2.99f, "Remove advertising", () => { }, () => failed = true);
        Do("wait 0.02");
        Assert.True(failed);
        Assert.Contains(".pay(0, 2.99, Remove advertising)", Output.ToString());
        Assert.Contains("androidToast(购买失败)", Output.ToString());
        Assert.NotNull(Find("PayManager/Canvas/adbtn"));
        Assert.NotNull(Find("Canvas/NoAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("pay_noad"));
    }

    [Fact]
    public void ASecondPaymentWhileOneRunsOnlyShowsTheWaitingToast()
    {
        Start();
        PayManager._instance.clickbtn_noad();
        // This second call comes while the first order runs and must not start another pay call.
        PayManager._instance.clickbtn_noad();
        Assert.Equal(1, Count(".pay("));
        Assert.Contains("In the process of payment", Output.ToString());
    }

    [Fact]
    public void APaidOrderHidesTheButtonAndEveryBoundObjectNowAndOnLaterStartsAndStopsTheAds()
    {
        Start();
        Do("tap Canvas/NoAds");
        PayManager._instance.paySuccess("0");
        Assert.Equal(1, PlayerPrefs.GetInt("pay_noad"));
        Assert.Null(Find("Canvas/NoAds"));
        Assert.Null(Find("Canvas/NoAdsBanner"));

        // After the restart, only the saved pay_noad flag can keep the buttons hidden and the
        // insert ad silent.
        Restart();
        Assert.Null(Find("PayManager/Canvas/adbtn"));
        Assert.Null(Find("Canvas/NoAds"));
        Assert.Null(Find("Canvas/NoAdsBanner"));
        ADManager._instance.showInsert();
        Assert.Equal(0, Count("showInsert()"));
    }

    [Fact]
    public void AfterAPaymentCrashTheNextStartCompletesTheSavedOrder()
    {
        Start();
        Do("tap PayManager/Canvas/adbtn", "tap PayManager/Canvas/noadtip/Buy");
        // Ends the run in the middle of the order; the next start is expected to complete it from
        // what was saved.
        PayManager._instance.orderCrash();
        Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("pay_noad"));
        Assert.Null(Find("PayManager/Canvas/adbtn"));
        Assert.Null(Find("Canvas/NoAds"));
    }
}
