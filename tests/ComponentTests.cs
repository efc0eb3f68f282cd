using System;
using System.Linq;
using System.Threading;
using BE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void GradientRunsFromTheBottomColourToTheTopOneWhileActive()
    {
        Game.Reset();
        var gradient = new GameObject("Label").AddComponent<UnityEngine.UI.Gradient>();
        var mesh = new VertexHelper();
        // The y values are out of order, so the gradient must use the real bottom (-10) and top
        // (30).
        foreach (var y in new[] { -10f, 30f, 10f })
            mesh.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
        gradient.ModifyMesh(mesh);
        var colours = new byte[3];
        for (int i = 0; i < 3; i++)
        {
            var v = new UIVertex();
            mesh.PopulateUIVertex(ref v, i);
            colours[i] = v.color.r;
        }
        // y = 10 lies halfway between -10 and 30, so its red channel gets 127, half of 255 rounded
        // down.
        Assert.Equal(new byte[] { 0, 255, 127 }, colours);
        // A disabled gradient leaves colours at their default, so alpha stays 0.
        gradient.enabled = false;
        var untouched = new VertexHelper();
        untouched.AddVert(new UIVertex { position = new Vector3(0, 5, 0) });
        gradient.ModifyMesh(untouched);
        var u = new UIVertex();
        untouched.PopulateUIVertex(ref u, 0);
        Assert.Equal(0, u.color.a);
    }

    [Fact]
    public void GameTimerCountsDownAgainstTheClockAndFormatsItsTime()
    {
        var timer = new GameTimer(TimeSpan.FromMilliseconds(40).Ticks);
        int over = 0;
        timer.OverCallBack += () => over++;
        // The first update falls inside the 40 ms, so nothing fires yet.
        timer.Update();
        Assert.Equal(0, over);
        Thread.Sleep(60);
        timer.Update();
        Assert.Equal(1, over);
        // After 60 ms the over callback fires once and the duration is clamped to 0.
        Assert.Equal(0, timer.duration);
        // 3661 s is 1 h 1 min 1 s; FormatTime2 shows only two fields.
        Assert.Equal("01 : 01 : 01", GameTimer.FormatTime(TimeSpan.FromSeconds(3661).Ticks));
        Assert.Equal("01 : 01", GameTimer.FormatTime2(TimeSpan.FromSeconds(3661).Ticks));
        Assert.Equal("00 : 00 : 00", GameTimer.FormatTime(0));
    }

    [Fact]
    public void ChoicePicksIdsInProportionToTheirWeights()
    {
        var choice = new BEChoice();
        choice.Add(5, 3);
        choice.Add(8, 0);
        choice.Add(7, 1);
        // Weights 3, 0 and 1 give a total of 4: indices 0–2 pick 5, index 3 picks 7, and 8 is
        // never picked. Indices outside 0–3 give -1.
        Assert.Equal(new[] { -1, 5, 5, 5, 7, -1 }, new[] { -1, 0, 1, 2, 3, 4 }.Select(choice.Choice));
    }

    [Fact]
    public void TweenDemosMoveAndLoopAsTheScriptsSay()
    {
        Game.Reset();
        var basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = new GameObject("CubeA").transform;
        basics.cubeB = new GameObject("CubeB").transform;
        basics.cubeB.position = new Vector3(5, 5, 5);
        var sequences = new GameObject("Sequences").AddComponent<Sequences>();
        sequences.target = new GameObject("Target").transform;
        Game.Run(1.03f);
        AssertNear(new Vector3(-2, 2, 0), basics.cubeA.position);
        AssertNear(new Vector3(-2, 2, 0), basics.cubeB.position);
        Game.Run(1f);
        AssertNear(Vector3.zero, basics.cubeA.position);
        AssertNear(new Vector3(4, 2, 0), sequences.target.position);
        AssertNear(new Vector3(0, 135, 0), sequences.target.eulerAngles);
        AssertNear(new Vector3(1, 0.2f, 1), sequences.target.localScale);
        Game.Run(6.1f);
        AssertNear(Vector3.zero, sequences.target.position);
        AssertNear(Vector3.one, sequences.target.localScale);
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // The three axis errors are summed, and the sum must stay under 0.2.
        Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) < 0.2f, $"expected {expected}, got {actual}");
    }
}
