/*
 * Checks the game's pure rules and small components: the level formula, mouse swipes, the pausing
 * timer, category filtering and formatting in G_Debug, and panel caching and deferred messages.
 * Components are added to fresh objects after Host.Reset and advanced frame by frame. Global
 * G_Debug settings are restored in a finally block so that later tests see the defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void LevelRulesFollowTheWeightScheduleAndStopAt30()
    {
        // Level 0 needs nothing, each level after 1 needs more, and from 30 on the need stays
        // flat.
        Assert.Equal(0, GameFormula.LvToExp(0));
        Assert.Equal(80, GameFormula.LvToExp(1));
        Assert.Equal(86, GameFormula.LvToExp(2));
        Assert.Equal(92, GameFormula.LvToExp(3));
        Assert.Equal(GameFormula.LvToExp(30), GameFormula.LvToExp(45));
        // The growth rate steps from 0.08 to 0.11 at level 11 and to 0.14 by level 21, and stops
        // changing after 30.
        Assert.Equal(0.08f, GameFormula.LvToExpRate(10), 4);
        Assert.Equal(0.11f, GameFormula.LvToExpRate(11), 4);
        Assert.Equal(0.14f, GameFormula.LvToExpRate(21), 4);
        Assert.Equal(GameFormula.LvToExpRate(30), GameFormula.LvToExpRate(31), 4);

        int level = 1, exp = 0, levelExp = 80;
        // 200 from level 1 at 0 of 80: 80 reach level 2, 86 reach level 3, and 34 of 92 remain.
        GameFormula.CalcLevel(ref level, ref exp, ref levelExp, 200);
        Assert.Equal(new[] { 3, 34, 92 }, new[] { level, exp, levelExp });

        level = 1;
        exp = 10;
        // The overload without ref returns only the level and leaves the caller's variables as
        // they were; 10 + 190 = 200 again gives level 3.
        Assert.Equal(3, GameFormula.CalcLevel(level, exp, 80, 190));
        Assert.Equal(new[] { 1, 10 }, new[] { level, exp });

        level = 30;
        exp = 50;
        // At the cap of 30 a gain moves nothing further and the current experience is set to 0.
        GameFormula.CalcLevel(ref level, ref exp, ref levelExp, 5000);
        Assert.Equal(new[] { 30, 0 }, new[] { level, exp });
        // A level above the cap comes back as 30.
        Assert.Equal(30, GameFormula.CalcLevel(31, 0, 0, 100));
    }

    [Fact]
    public void SwipeManagerReadsDragsAndTapsFromTheMouse()
    {
        Host.Reset();
        SwipeManager swipe = new GameObject("SwipeManager").AddComponent<SwipeManager>();

        Host.MouseDown(new Vector2(300, 100));
        Host.RunFrames(1);
        // A 200-pixel move to the left counts as a swipe left.
        Host.MouseUp(new Vector2(100, 120));
        Host.RunFrames(1);
        Assert.True(swipe.SwipeLeft && swipe.Swipe);
        Assert.False(swipe.Tap || swipe.SwipeRight);

        // Swipe flags last for one frame only.
        Host.RunFrames(1);
        Assert.False(swipe.SwipeLeft || swipe.Swipe);

        Host.MouseDown(new Vector2(100, 100));
        Host.RunFrames(1);
        Host.MouseUp(new Vector2(110, 100));
        Host.RunFrames(1);
        // A 10-pixel move is a tap and not a swipe, but it still sets the right direction.
        Assert.True(swipe.Tap && swipe.SwipeRight);
        Assert.False(swipe.Swipe);
    }

    [Fact]
    public void TimerLeavesAPauseOutOfTheElapsedTime()
    {
        Host.Reset();
        Timer timer = new GameObject("Timer").AddComponent<Timer>();
        timer.StartTimer();
        Host.RunSeconds(2);
        timer.PauseTimer();
        Host.RunSeconds(3);
        // The three paused seconds are left out.
        Assert.Equal(2f, timer.ElapsedTime, 1);
        timer.ResumeTimer();
        Host.RunSeconds(1);
        Assert.Equal(3f, timer.ElapsedTime, 1);
        timer.StopTimer();
        // Stopping resets the elapsed time to zero.
        Assert.Equal(0f, timer.ElapsedTime);
    }

    [Flags]
    enum Category : ulong
    {
        /// <summary>
        /// A category is one bit of the ulong mask that G_Debug.F_Category holds.
        /// </summary>
        Race = 2,
    }

    [Fact]
    public void DebugLogFiltersCategoriesAndAddsColourAndPrefix()
    {
        try
        {
            G_Debug.RemoveFlag(Category.Race);
            // With its bit removed, a category's messages print nothing, while an uncategorised
            // Log still prints with the ▷ mark.
            Assert.Equal("", Game.Output(() => G_Debug.Log(Category.Race, "hidden")));
            Assert.Contains("▷ shown", Game.Output(() => G_Debug.Log("shown")));
            // Assertions print as errors, and their arguments are joined with no separator, so "a"
            // and 1 give "a1".
            Assert.Contains("Error: ▷ a1", Game.Output(() => G_Debug.LogAssertion("a", 1)));
            Assert.Contains("Error: ▷ b2", Game.Output(() => G_Debug.LogAssertionFormat("b{0}", 2)));

            G_Debug.AddFlag(Category.Race);
            G_Debug.SetColor(LogType.Log, Category.Race, "#FF0000FF");
            G_Debug.SetPrefix(Category.Race, true);
            // With a colour and the prefix set, the line is wrapped in a color tag and carries the
            // category's name in brackets.
            Assert.Equal("<color=#FF0000FF>▷ [Race] lap</color>", Game.Output(() => G_Debug.Log(Category.Race, "lap")).Trim());
            Assert.Equal("<color=#FF0000FF>▷ [Race] a1</color>", Game.Output(() => G_Debug.Log(Category.Race, "a", 1)).Trim());
        }
        finally
        {
            // Every bit set turns all categories back on for later tests.
            G_Debug.F_Category = ulong.MaxValue;
            G_Debug.SetColor(LogType.Log, Category.Race, null);
            G_Debug.SetPrefix(Category.Race, false);
        }
    }

    [Fact]
    public void PanelManagerClonesAPrefabOnceAndRunsTheLastMessageAFrameLater()
    {
        Game.ToLobby();
        PanelManager panels = PanelManager.Instance;
        ThemaPanel panel = panels.GetPanel<ThemaPanel>();
        // A second request returns the same instance; the clone bears the prefab's name with
        // nothing added and starts inactive.
        Assert.Same(panel, panels.GetPanel<ThemaPanel>(false));
        Assert.Equal("ThemaPanel", panel.name);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Same(panel, panels.GetPanel<ThemaPanel>(true));
        // Only one copy exists in the scene.
        Assert.Single(Host.FindAll<ThemaPanel>());

        List<int> runs = new List<int>();
        panels.EnqueueMessage(() => runs.Add(1));
        panels.EnqueueMessage(() => runs.Add(2));
        // Dequeuing runs nothing at once; one frame later only the last enqueued message has run.
        panels.DequeueMessage();
        Assert.Empty(runs);
        Host.RunFrames(1);
        Assert.Equal(new[] { 2 }, runs);
    }
}
