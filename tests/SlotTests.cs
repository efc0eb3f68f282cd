using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SlotTests
{
    /// <summary>
    /// Columns listed as top, middle, bottom rows; no line on this grid pays, so tests use it as a
    /// losing spin.
    /// </summary>
    private static readonly int[][] NoWin = { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }, new[] { 10, 1, 2 }, new[] { 3, 4, 5 } };

    private static bool Interactable(string button) => Game.Find(button).GetComponent<Button>().interactable;

    private static int LinesShown() => Game.Find("Lines").transform.Cast<Transform>().Count(t => t.GetComponent<UILineRenderer>().enabled);

    [Fact]
    public void LinesAndBetWrapAtBothEndsWithTheBetsOfTheLevel()
    {
        Game.Slot(() => PlayerPrefs.SetInt("level", 6));
        // Level 6 bets are 1, 2, 5, 10, 15, 20, and the slot starts at 9 lines with bet 1.
        Assert.Equal("9", Game.Text("BottomBar1/TextLines (1)"));
        Assert.Equal("1", Game.Text("BottomBar1/TextBet (1)"));
        Game.Click("ButtonBet-");
        // Bet- on the first bet wraps to the last: 9 lines × 20 = 180 total.
        Assert.Equal("20", Game.Text("BottomBar1/TextBet (1)"));
        Assert.Equal("180", Game.Text("BottomBar2/TextTotalBet (1)"));
        Game.Click("ButtonBet+");
        Assert.Equal("1", Game.Text("BottomBar2/TextBet (1)"));
        // Line+ at the stage's 9-line maximum wraps to 1, and only that line's renderer is shown.
        Game.Click("ButtonLine+");
        Assert.Equal("1", Game.Text("BottomBar1/TextLines (1)"));
        Assert.Equal(1, LinesShown());
        Game.Click("ButtonLine-");
        Assert.Equal("9", Game.Text("BottomBar2/TextLines (1)"));
        Assert.Equal(9, LinesShown());
    }

    [Fact]
    public void SpinChargesLinesTimesBetScrollsStopsPaysAndShowsTheWinningLine()
    {
        Game.Slot();
        Game.Click("ButtonSpin");
        // The spin charges 9 lines × bet 1 before the reels stop; the XP gained equals that total
        // bet.
        Assert.Equal(4991, GameDataUtil.GetCoin());
        Assert.False(Interactable("ButtonSpin"));
        Random.InitState(1);
        Game.Run(5f);
        Assert.All(GameUIController.Instance.baseGame.cols, c => Assert.Equal(3, c.resultArray.Length));
        Assert.Equal(4991 + GameUtil.Instance.spinWinCoin, GameDataUtil.GetCoin());
        Assert.Equal(9, GameDataUtil.GetXP());
        Assert.True(Interactable("ButtonSpin"));
        Game.Click("ButtonLine+");
        // Only the middle line plays here: three 3s pay 2, as in the first theory case.
        Game.Spin(new[] { 4, 3, 5 }, new[] { 6, 3, 7 }, new[] { 8, 3, 9 }, new[] { 2, 5, 10 }, new[] { 1, 6, 4 });
        Assert.Equal("2", Game.Text("BottomBar1/TextWin (1)"));
        Assert.True(Game.Find("Line1").GetComponent<UILineRenderer>().enabled);
    }

    // One line, the middle row, at bet 1.
    [Theory]
    [InlineData(new[] { 3, 3, 3, 5, 6 }, 2)]
    [InlineData(new[] { 0, 3, 3, 0, 7 }, 20)]
    [InlineData(new[] { 0, 0, 11, 4, 5 }, 10)]
    [InlineData(new[] { 11, 3, 3, 3, 3 }, 0)]
    public void LinePaysFromThePayTableWithWildsAndStopsAtAScatter(int[] middle, int win)
    {
        Game.Slot();
        Game.Click("ButtonLine+");
        // Only the middle row changes; the top and bottom rows come from NoWin.
        Game.Spin(Enumerable.Range(0, 5).Select(i => new[] { NoWin[i][0], middle[i], NoWin[i][2] }).ToArray());
        // 4999 is 5000 minus the one-line bet.
        Assert.Equal(4999 + win, GameDataUtil.GetCoin());
    }

    // Stage 6's forty lines at bet 1: 3s run along line 30 (2,1,0,0,1), and line 3 (2,1,0,1,2) takes three.
    [Fact]
    public void FortyLinesPayEachDistinctLineOnce()
    {
        Game.Slot(() => GameUtil.Instance.slotLevel = 6);
        Game.Spin(new[] { 1, 2, 3 }, new[] { 4, 3, 5 }, new[] { 3, 6, 7 }, new[] { 3, 8, 9 }, new[] { 10, 3, 1 });
        // 40 lines × bet 1 cost 40; the two distinct paying lines add 80 + 7.
        Assert.Equal(5000 - 40 + 80 + 7, GameDataUtil.GetCoin());
    }

    [Fact]
    public void SpinIsRefusedWhenCoinsAreShort()
    {
        // 8 coins are less than the 9 × 1 total bet, so the spin is refused and nothing is
        // charged.
        Game.Slot(() => PlayerPrefs.SetInt("coin", 8));
        Game.Click("ButtonSpin");
        Assert.Equal(8, GameDataUtil.GetCoin());
        Assert.True(Interactable("ButtonSpin"));
    }

    [Fact]
    public void MaxLinesTakesTheHighestBetAndAllLinesThenSpins()
    {
        Game.Slot(() => PlayerPrefs.SetInt("level", 3));
        Game.Click("ButtonLine-");
        // Max lines resets 8 lines back to 9 and takes level 3's top bet of 10, then spins at
        // once: 5000 − 90 = 4910.
        Game.Click("ButtonMaxLines");
        Assert.Equal("10", Game.Text("BottomBar1/TextBet (1)"));
        Assert.Equal("9", Game.Text("BottomBar1/TextLines (1)"));
        Assert.Equal(4910, GameDataUtil.GetCoin());
        Assert.False(Interactable("ButtonSpin"));
    }

    [Fact]
    public void PayTablePagesWithPrevAndNextDisabledAtTheEndsAndBackCloses()
    {
        Game.Slot();
        Game.Click("ButtonPayTable");
        Game.Run(0.3f);
        Assert.False(Interactable("ButtonPrev"));
        Game.Click("ButtonNext");
        Assert.NotNull(Game.Find("Content/Page2"));
        Assert.True(Interactable("ButtonPrev"));
        Game.Click("ButtonNext");
        Assert.False(Interactable("ButtonNext"));
        Game.Click("PayTablePopUp/Container/ButtonBack");
        Game.Run(1f);
        Assert.Null(Game.Find("PayTablePopUp"));
    }

    [Fact]
    public void ThreeScattersAwardFreeSpinsThatRunByThemselves()
    {
        Game.Slot();
        Random.InitState(3);
        // Scatters (11) in three columns award 3 free spins.
        Game.Spin(new[] { 11, 1, 2 }, new[] { 3, 11, 4 }, new[] { 5, 6, 11 }, new[] { 7, 8, 9 }, new[] { 10, 1, 2 });
        Assert.Equal(3, GameUtil.Instance.freeSpin);
        Game.Run(3.5f);
        Assert.Equal("3", Game.Text("FreeSpinPopUp/Container/TxtFreeSpin"));
        int coins = GameDataUtil.GetCoin();
        Game.Click("ButtonStart");
        // 40 s is enough for all three free spins to play without further clicks.
        Game.Run(40f);
        Assert.Equal(0, GameUtil.Instance.freeSpin);
        Assert.Equal("Won in 3 free spins", Game.Text("FreeSpinOverPopUp/Container/TxtInfo"));
        Assert.Equal(coins + int.Parse(Game.Text("FreeSpinOverPopUp/Container/TxtFreeSpin")), GameDataUtil.GetCoin());
    }

    [Fact]
    public void LevelUpSavesTheLevelShowsItsBetAndRewardThenRebuildsTheBets()
    {
        Game.Slot(() =>
        {
            PlayerPrefs.SetInt("level", 5);
            // One below the level-5 cap, so a one-line bet-1 spin adds the 1 XP that levels up.
            PlayerPrefs.SetInt("XP", GameDataUtil.GetMaxXPByLevel(5) - 1);
        });
        Game.Click("ButtonLine+");
        Game.Spin(NoWin);
        Assert.Equal(6, GameDataUtil.GetLv());
        Assert.Equal("6", Game.Text("Top/TextVal"));
        Assert.Equal("Max bet 20", Game.Text("Center/TextBet"));
        Assert.Equal("Reward 100", Game.Text("Center/TextCoin"));
        Game.Run(2.5f);
        Game.Click("LevelUpPopUp/Container/ButtonBack");
        Game.Run(1f);
        Assert.Null(Game.Find("LevelUpPopUp"));
        // Bet- from the first bet wraps to 20, so the bet list now follows level 6.
        Game.Click("ButtonBet-");
        Assert.Equal("20", Game.Text("BottomBar1/TextBet (1)"));
    }

    [Fact]
    public void BuyCoinsTopsUpToAThousandOrShowsTheAlert()
    {
        Game.Slot(() => PlayerPrefs.SetInt("coin", 400));
        Game.Click("TopBar/ButtonBuyCoin");
        Assert.Equal("1,000", Game.Text("TopBar/TxtCoin"));
        // At 1000 coins, buying is refused and the alert is shown.
        Game.Click("TopBar/ButtonBuyCoin");
        Game.Run(0.1f);
        Assert.Equal("Your coins is enough!", Game.Text("AlertPopUp/Container/TxtInfo"));
        Assert.Equal(1000, GameDataUtil.GetCoin());
    }

    [Fact]
    public void SoundsPlayThroughAudioManagerAndTheToggleMutesThem()
    {
        Game.Slot();
        Game.Click("ToggleMusic");
        Assert.True(AudioListener.pause);
        // Button sounds made while muted are not counted.
        Game.Click("ButtonLine+");
        Game.Click("ToggleMusic");
        Assert.False(AudioListener.pause);
        Assert.Equal(0, Game.Count("[sound] BottomButton"));
        Game.Spin(NoWin);
        foreach (var sound in new[] { "[sound] BottomButton", "[music] scrollBGM", "[sound] gem-1", "[sound] gem-5", "[sound] SpinEnd" })
            Assert.Equal(1, Game.Count(sound));
    }

    [Fact]
    public void HomeButtonFadesOutLoadsHomePageFadesInAndRemovesLoading()
    {
        Game.Slot();
        Game.Click("ButtonHome");
        Game.Run(0.3f);
        // Partway through the fade-out, the block is at least half opaque.
        Assert.InRange(Game.Get<Loading>().block.color.a, 0.5f, 1f);
        Game.Run(0.3f);
        Assert.NotNull(Game.Get<HomePageUIController>());
        Game.Run(0.5f);
        Assert.Null(Game.Get<Loading>());
    }

    [Fact]
    public void TouchScalePopsTheButtonAndPlaysTheClickOnceOnlyWhileInteractable()
    {
        Game.Slot();
        var button = Game.Find("ButtonPayTable").transform;
        Game.Click("ButtonPayTable");
        Game.Run(0.17f);
        Assert.InRange(button.localScale.x, 1.05f, 1.11f);
        Game.Run(0.2f);
        Assert.Equal(1f, button.localScale.x);
        Game.Click("ButtonSpin");
        // During a spin the button is not interactable, so it neither pops nor plays the click
        // sound.
        Game.Click("ButtonPayTable");
        Game.Run(0.17f);
        Assert.Equal(1f, button.localScale.x);
        Assert.Equal(1, Game.Count("[sound] Click"));
    }
}
