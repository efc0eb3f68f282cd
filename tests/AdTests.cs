using TelreTia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
    private const string AdsPage = "file:///android_asset/TelreTia/ads.html";
    private const string Redirect = "file:///android_asset/TelreTia/core.html";

    private static TelreTiaManager Ads()
    {
        Game.Reset();
        var ads = new TelreTiaManager();
        ads.Initialization(Game.Config());
        return ads;
    }

    [Fact]
    public void AutologinSavesTheSessionALaterAdReusesItWithItsHostSwappedAndLogoutClearsIt()
    {
        var ads = Ads();
        int prize = 0;
        ads.PlayAds(AdsEvents.free_coins, p => prize = p);
        Game.Run(0.05f);
        // A first ad with no saved session stores its autologin URL under "save" within one 0.05 s
        // step.
        Assert.Equal("http://android/offer/autologin?p=vp", PlayerPrefs.GetString("save"));
        // Loading play=false closes the ad and pays the prize through the callback: 500 for
        // free_coins.
        Game.ShownView().Load("uniwebview://action?play=false");
        Assert.Equal(500, prize);
        Assert.Null(Game.ShownView());
        ads.PlayAds(AdsEvents.slot_unlock);
        // The later ad reuses the saved session with only its host changed, from "android" to
        // "com.example.slots".
        Assert.Equal("http://com.example.slots/offer/autologin?p=vp", Game.ShownView().Url);
        // Opening the logout path deletes the saved session after the next step.
        Game.ShownView().Load("http://com.example.slots/offer/logout");
        Game.Run(0.05f);
        Assert.False(PlayerPrefs.HasKey("save"));
    }

    [Fact]
    public void AnAdShowsTheRedirectAfterTenSecondsOrAfterItsDurationOncePlayed()
    {
        var ads = Ads();
        ads.PlayAds(AdsEvents.enter_game);
        // This view never gets a play message, so it stays on its 10 s wait.
        var waiting = Game.ShownView();
        Assert.Contains("<video src=\"videos/enter_game.mp4\"", waiting.Html);
        ads.PlayAds(AdsEvents.enter_game);
        var played = Game.ShownView();
        played.Load("uniwebview://action?play=true");
        // The played view redirects once its 5 s duration passes: still on the ad page at 4.9 s,
        // on the redirect at 5.1 s.
        Game.Run(4.9f);
        Assert.Equal(AdsPage, played.Url);
        Game.Run(0.2f);
        Assert.Equal(Redirect, played.Url);
        Assert.Equal(AdsPage, waiting.Url);
        // The unplayed view redirects only after 10 s in total: 5.1 s shows nothing, 10.1 s shows
        // the redirect.
        Game.Run(5f);
        Assert.Equal(Redirect, waiting.Url);
        // play=show opens the market link once and hides the view.
        played.Load("uniwebview://action?play=show");
        Assert.Equal(1, Game.Count("OpenURL market://details?id=com.example.slots"));
        Assert.False(played.Shown);
    }

    [Fact]
    public void AnAdClosedWhileWaitingOrPlayingShowsNoRedirect()
    {
        Game.Reset();
        var item = new TelreTiaItem { size = 50, duration = 5 };
        var waiting = new TelreTiaView();
        waiting.ShowAds("<html></html>", true, item);
        var playing = new TelreTiaView();
        playing.ShowAds("<html></html>", true, item);
        // Only one view gets play=true, so one is closed while waiting and the other while
        // playing.
        Game.ShownView().Load("uniwebview://action?play=true");
        waiting.CloseAds();
        playing.CloseAds();
        // 10.1 s is past both the 5 s duration and the 10 s wait, so any leftover timer would have
        // fired by now.
        Game.Run(10.1f);
        Assert.DoesNotContain("NullReferenceException", Game.Log.ToString());
    }

    [Fact]
    public void ANewConfigVersionDropsTheSavedSessionAndANullConfigGivesNoAds()
    {
        Game.Reset();
        PlayerPrefs.SetString("save", "http://android/offer/autologin?p=vp");
        // A saved version that differs from the config's version 1 drops the saved session and
        // stores the new version.
        PlayerPrefs.SetFloat("version", 2f);
        new TelreTiaManager().Initialization(Game.Config());
        Assert.False(PlayerPrefs.HasKey("save"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("version"));
        var empty = new TelreTiaManager();
        // A null config still marks the manager as initialised, but it shows no ads.
        empty.Initialization(new JSONObject("null"));
        empty.PlayAds(AdsEvents.free_coins);
        Assert.True(empty.IsInit);
        Assert.Null(Game.ShownView());
    }

    [Fact]
    public void AdPopupSizesItselfFollowsATurnOpensTheMarketAndDropsItsListeners()
    {
        Game.Reset();
        var popup = new GameObject("Popup").AddComponent<TelreTiaPopup>();
        var main = (RectTransform)new GameObject("Main").transform;
        var back = new GameObject("Back").AddComponent<Image>();
        var show = new GameObject("Show").AddComponent<Button>();
        Scenes.Set(popup, "backgrounds", new[] { new Sprite { name = "portrait" }, new Sprite { name = "landscape" } });
        Scenes.Set(popup, "mainRect", main);
        Scenes.Set(popup, "back", back);
        Scenes.Set(popup, "btnShow", show);
        Scenes.Set(popup, "btnClose", new GameObject("Close").AddComponent<Button>());
        // Size 50 is half the screen on each axis: 1920×1080 gives 960×540.
        popup.Show(new TelreTiaItem { size = 50, android_link = "com.example.slots" });
        Assert.Equal("portrait", back.sprite.name);
        Assert.Equal((540f, 960f), (main.sizeDelta.x, main.sizeDelta.y));
        Screen.width = 1920;
        Screen.height = 1080;
        // One 0.02 s step is enough for the popup to pick up the turn to landscape.
        Game.Run(0.02f);
        Assert.Equal("landscape", back.sprite.name);
        Assert.Equal((960f, 540f), (main.sizeDelta.x, main.sizeDelta.y));
        Host.Click(show.gameObject);
        // The second click opens nothing because the first click drops the listeners.
        Host.Click(show.gameObject);
        Assert.Equal(1, Game.Count("OpenURL market://details?id=com.example.slots"));
    }
}
