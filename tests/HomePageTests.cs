using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomePageTests
{
    // The offline start up to the home page, then the config that the server would send.
    private static CenterView Home()
    {
        Game.Load("Intro");
        Game.Run(5.2f);
        GlobalObserver.Invoke(SlotEvents.LOAD_CONFIG, Game.Config());
        return Game.Get<CenterView>();
    }

    [Fact]
    public void HomePageCentresATappedItemUnlocksItAndOpensItsSlot()
    {
        Game.Reset();
        // 0.5 matches (1625 − 1000) / (2250 − 1000), the level-2 and level-3 XP caps.
        PlayerPrefs.SetInt("level", 3);
        PlayerPrefs.SetInt("XP", 1625);
        var view = Home();
        // A fresh save starts with 5000 coins.
        Assert.Equal("5,000", Game.Text("BgCoins/TxtCoin"));
        Assert.Equal("LVL 3", Game.Text("TextLv"));
        Assert.Equal(0.5f, Game.Find("LvProbar").GetComponent<Image>().fillAmount, 3);
        // The first tap only centres the item; it does not unlock it.
        Game.Click("slot2");
        Game.Run(0.4f);
        Assert.Equal("slot2", view.CenterItem.name);
        Assert.Equal(-400f, view.content.localPosition.x, 1);
        Game.Click("slot2");
        // The second tap on the centred item unlocks it: 5000 − 3000 leaves 2000. The unlock also
        // opens the slot offer ad.
        Assert.Equal("2,000", Game.Text("BgCoins/TxtCoin"));
        Assert.Equal(1, PlayerPrefs.GetInt("slot2"));
        Assert.Null(Game.Find("slot2/Cost"));
        Assert.Equal("http://localhost/offer/slot", Game.ShownView().Url);
        // Once the item is unlocked, the third tap opens the slot. Stage 2 shows 12 lines, the
        // line count of pay table 2.
        Game.Click("slot2");
        Game.Run(1f);
        Assert.NotNull(Game.Get<GameUIController>());
        Assert.Equal("12", Game.Text("BottomBar1/TextLines (1)"));
    }

    [Fact]
    public void LockedItemNeedsMoreCoinsThanItsCost()
    {
        Game.Reset();
        // 3000 equals the cost and still counts as too few coins, so nothing is charged or saved.
        PlayerPrefs.SetInt("coin", 3000);
        Home();
        Game.Click("slot2");
        Game.Click("slot2");
        Game.Run(0.1f);
        Assert.Equal("Your coins is enough!", Game.Text("AlertPopUp/Container/TxtInfo"));
        Assert.Equal(3000, GameDataUtil.GetCoin());
        Assert.False(PlayerPrefs.HasKey("slot2"));
    }

    [Fact]
    public void FreeCoinsAdPaysItsPrizeWhenClosed()
    {
        Game.Reset();
        Home();
        Game.Click("ButtonBuyCoin");
        var ad = Game.ShownView();
        Assert.Equal("http://localhost/offer/autologin?p=vp", ad.Url);
        // Closing the free-coins ad pays 500: 5000 + 500 = 5500.
        ad.Load("uniwebview://action?play=false");
        Assert.Equal("5,500", Game.Text("BgCoins/TxtCoin"));
        Assert.Equal(5500, GameDataUtil.GetCoin());
    }

    [Fact]
    public void CenterViewWithoutClickToCenterSelectsOnlyTheCentredItemOnASingleTouch()
    {
        Game.Reset();
        var go = new GameObject("View");
        go.SetActive(false);
        var view = go.AddComponent<CenterView>();
        view.clickToCenter = false;
        view.content = (RectTransform)new GameObject("Content").transform;
        view.content.SetParent(go.transform);
        var items = new GameObject[3];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new GameObject("item" + i);
            items[i].AddComponent<CenterViewItem>();
            items[i].transform.SetParent(view.content);
            items[i].transform.localPosition = new Vector3(i * 100, 0, 0);
        }
        go.SetActive(true);
        int selected = 0;
        view.onSelect.AddListener(() => selected++);
        // With click-to-center off, tapping an item that is not centred neither selects nor moves.
        Host.Click(items[2]);
        // A multi-touch tap on the centred item does not select.
        Input.touchCount = 2;
        Host.Click(items[0]);
        Input.touchCount = 0;
        Assert.Equal(0, selected);
        Assert.Equal("item0", view.CenterItem.name);
        Host.Click(items[0]);
        Assert.Equal(1, selected);
        // Page 2 sits at x = 200, so centring it moves the content to -200.
        view.GotoPage(2, false);
        Assert.Equal(-200f, view.content.localPosition.x);
        Host.Click(items[2]);
        Assert.Equal(2, selected);
    }

    [Fact]
    public void PageViewStaysWithinItsPagesAndShowsOnlyTheCurrentOne()
    {
        Game.Reset();
        var go = new GameObject("Pages");
        go.SetActive(false);
        var pages = go.AddComponent<PageView>();
        pages.content = (RectTransform)go.transform;
        for (int i = 0; i < 3; i++)
            new GameObject("Page" + i).transform.SetParent(go.transform);
        go.SetActive(true);
        int changes = 0;
        pages.onPageChange.AddListener(() => changes++);
        // Going back from the first page does nothing and fires no change event.
        pages.PrevPage();
        Assert.Equal(0, changes);
        Assert.False(pages.HasPrevPage());
        pages.NextPage();
        // From page 0 only two steps exist, so the third NextPage fires no change.
        pages.NextPage();
        pages.NextPage();
        Assert.Equal(2, changes);
        Assert.False(pages.HasNextPage());
        Assert.True(pages.HasPrevPage());
        // Only the current page stays active.
        Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(i => go.transform.GetChild(i).gameObject.activeSelf));
    }
}
