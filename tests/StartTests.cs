using System;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void OfflineStartFillsTheBarThenOpensHomePage()
    {
        Game.Reset();
        Game.Load("Intro");
        // Halfway through the offline intro, the bar is near half full.
        Game.Run(2.5f);
        Assert.InRange(Game.Find("Bar").GetComponent<Image>().fillAmount, 0.45f, 0.55f);
        Assert.Equal(InternetState.disable, InternetValidator.State);
        // Home page opens about 5 s after start, once user data is ready.
        GlobalObserver.Invoke(SlotEvents.INIT_USER_DATA);
        Game.Run(2.6f);
        Assert.NotNull(Game.Get<HomePageUIController>());
        Assert.Null(Game.Get<Intro>());
    }

    [Fact]
    public void OfflineStartWithASavedAdSessionShowsTheInfoPanel()
    {
        Game.Reset();
        // With a saved ad session, an offline start shows the info panel instead of opening home
        // page.
        PlayerPrefs.SetString(AdsEvents.save.ToString(), "http://android/offer/autologin?p=vp");
        Game.Load("Intro");
        Game.Run(5.1f);
        Assert.NotNull(Game.Find("Canvas/Info"));
        Assert.Null(Game.Find("Canvas/Progress"));
        Assert.Null(Game.Get<HomePageUIController>());
    }

    [Fact]
    public void OnlineStartSendsTheUserDataLoadsTheConfigAndOpensHomePageAfterTheEntryAd()
    {
        var (port, httpPort) = Server.Start(0, 0);
        Environment.SetEnvironmentVariable("SLOT_SERVER", "127.0.0.1:" + port);
        Game.Reset();
        // Sends HTTP through the test server so the online check succeeds.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + httpPort);
        Game.Load("Intro");
        Assert.Equal(InternetState.enable, InternetValidator.State);
        var ad = Game.RunUntil(Game.ShownView);
        Assert.Contains("videos/enter_game.mp4", ad.Html);
        Assert.Contains("user data: {\"ID\":\"" + SystemInfo.deviceUniqueIdentifier + "\",\"TIME\":", Game.Log.ToString());
        ad.Load("uniwebview://action?play=false");
        Game.Run(0.1f);
        Assert.NotNull(Game.Get<HomePageUIController>());
    }

    [Fact]
    public void AnalyticsStartTheSessionAndLogTheReferrerOncePerInstall()
    {
        const string session = "[Flurry] session started, iOS key 'ios-api-key', Android key 'android-api-key', log level All";
        // Reset returns the saved prefs. Reset(prefs) starts a second launch of the same install,
        // which starts the session again but does not log the referrer again.
        string prefs = Game.Reset();
        Game.Load("Intro");
        Game.Run(0.1f);
        Assert.Equal(1, Game.Count(session));
        Assert.Equal(1, Game.Count("[Flurry] event ref: ref="));
        Game.Reset(prefs);
        Game.Load("Intro");
        Game.Run(0.1f);
        Assert.Equal(1, Game.Count(session));
        Assert.Equal(0, Game.Count("[Flurry] event ref: ref="));
    }
}
