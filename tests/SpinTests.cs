using UnityEngine;
using Xunit;

public class SpinTests
{
    [Fact]
    public void SpinPaysTheLineAndAddsXp()
    {
        var ui = Game.Slot();
        Game.Click("ButtonLine+");
        Game.Spin(new[] { 4, 3, 5 }, new[] { 6, 3, 7 }, new[] { 8, 3, 9 }, new[] { 2, 5, 10 }, new[] { 1, 6, 4 });
        Assert.Equal(5000 - 1 + 2, GameDataUtil.GetCoin());
        Assert.Equal(1, GameDataUtil.GetXP());
    }
}
