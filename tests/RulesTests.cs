using System;
using System.Collections.Generic;
using System.Linq;
using Analytics;
using UnityEngine;
using Xunit;

public class RulesTests
{
    private class Probe : MonoSingleton<Probe>
    {
    }

    [Fact]
    public void GlobalObserverRunsHandlersInOrderAndAThrowingOneStopsTheRest()
    {
        Game.Reset();
        var calls = new List<string>();
        GlobalObserver.EventData first = d => calls.Add("first " + d);
        GlobalObserver.EventData second = d => calls.Add("second");
        // Invoking an event with no listeners does nothing.
        GlobalObserver.Invoke(SlotEvents.SHOW_ADS, "ignored");
        GlobalObserver.AddListener(SlotEvents.SHOW_ADS, first);
        GlobalObserver.AddListener(SlotEvents.SHOW_ADS, second);
        GlobalObserver.Invoke(SlotEvents.SHOW_ADS, "x");
        GlobalObserver.RemoveListener(SlotEvents.SHOW_ADS, first);
        GlobalObserver.RemoveListener(SlotEvents.SHOW_ADS, second);
        // Removed handlers are not called, so this adds nothing to calls.
        GlobalObserver.Invoke(SlotEvents.SHOW_ADS);
        GlobalObserver.AddListener(SlotEvents.HIDE_ADS, d => throw new InvalidOperationException());
        GlobalObserver.AddListener(SlotEvents.HIDE_ADS, second);
        // The exception propagates out of Invoke, and the handler after it never runs.
        Assert.Throws<InvalidOperationException>(() => GlobalObserver.Invoke(SlotEvents.HIDE_ADS));
        Assert.Equal(new[] { "first x", "second" }, calls);
    }

    [Fact]
    public void MonoSingletonKeepsOneInstanceAcrossScenesAndNoneOnceDestroyed()
    {
        Game.Reset();
        var probe = MonoSingleton<Probe>.Instance;
        Assert.Same(probe, MonoSingleton<Probe>.Instance);
        Game.Load("HomePage");
        // The instance survives a scene load; UnityEngine.Object's bool is false only once the
        // object is destroyed.
        Assert.True(probe);
        UnityEngine.Object.Destroy(probe.gameObject);
        // Destroy takes effect at the end of the frame, hence the step before checking.
        Game.Run(0.02f);
        Assert.Null(MonoSingleton<Probe>.Instance);
    }

    [Fact]
    public void LevelCapsGrowAsTheSumOfTheTwoBeforeAndCostsAndRewardsFollowTheLevel()
    {
        Game.Reset();
        // From level 3 on, each cap is the sum of the two before: 1250 + 1000 = 2250, 1000 + 2250
        // = 3250, 2250 + 3250 = 5500.
        Assert.Equal(new[] { 1250, 1000, 2250, 3250, 5500 }, Enumerable.Range(1, 5).Select(GameDataUtil.GetMaxXPByLevel));
        PlayerPrefs.SetInt("level", 3);
        Assert.Equal(10000, GameDataUtil.GetUnlockCoin(5));
        Assert.Equal(100, GameDataUtil.GetLevelUpRewards(3));
        // SetCoin adds a delta to the 5000 start, while SetGlobalCoin replaces the total.
        GameDataUtil.SetCoin(-500);
        Assert.Equal(4500, GameDataUtil.GetCoin());
        GameDataUtil.SetGlobalCoin(700);
        Assert.Equal(700, GameDataUtil.GetCoin());
    }

    [Fact]
    public void BetsStartAtOneDropRepeatsAndStopGrowingAtTheTableEnd()
    {
        Assert.Equal(new[] { 1 }, LevelUpData.Instance.GetAllBetsByLv(0));
        Assert.Equal(new[] { 1, 2, 5, 10, 15, 20 }, LevelUpData.Instance.GetAllBetsByLv(6));
        // Levels past the end of the table all get the same bets.
        Assert.Equal(LevelUpData.Instance.GetAllBetsByLv(50), LevelUpData.Instance.GetAllBetsByLv(99));
        Assert.Equal(new[] { 0, 100, 200 }, new[] { 0, 10, 11 }.Select(LevelUpData.Instance.GetCountTimeRewards));
    }

    [Fact]
    public void PayTablesAreBuiltOncePerStageWithMoreLinesEachStage()
    {
        // The same object is returned each time, so each stage's table is built once.
        Assert.Same(PayTables.Instance.GetPayTableVal(2), PayTables.Instance.GetPayTableVal(2));
        Assert.Equal(new[] { 9, 12, 15, 20, 30, 40 }, Enumerable.Range(1, 6).Select(lv => PayTables.Instance.GetPayTableVal(lv).lineNum));
        // Forty line definitions, one for each line of stage 6.
        Assert.Equal(40, GameUtil.Instance.row3linesPoints.Count);
    }

    [Fact]
    public void RandomIconsStayOnTheReelAndNeverRepeatTheLastOne()
    {
        Game.Reset();
        // With a fixed seed, 2000 draws cover all 12 icons and never repeat the one just drawn.
        UnityEngine.Random.InitState(7);
        var icons = Enumerable.Range(0, 2000).Select(_ => GameUtil.Instance.GetRow3RandomIcon()).ToList();
        Assert.All(icons, i => Assert.InRange(i, 0, 11));
        Assert.DoesNotContain(icons.Zip(icons.Skip(1)), p => p.First == p.Second);
        Assert.Equal(12, icons.Distinct().Count());
    }
}
