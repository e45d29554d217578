/*
 * Checks the analytics wrapper. With no event manager instance set, it should print nothing but
 * still raise its start and end events. Once an event manager component is set, its calls should
 * reach the console.
 */
using System;
using System.IO;
using AMAnalytics;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
    [Fact]
    public void SafeAnalyticsForwardsOnlyToAnEventManagerAndAlwaysFiresItsEvents()
    {
        int starts = 0, ends = 0;
        SafeAnalytics.StartEvent += () => starts++;
        SafeAnalytics.EndEvent += () => ends++;
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is captured in a StringWriter, so the empty-string check sees everything
        // the four calls print.
        Console.SetOut(output);
        try
        {
            EventManager.Instance = null;
            SafeAnalytics.StartLevel("Level 1", "Lanes");
            SafeAnalytics.LevelWin("Level 1", "Lanes");
            SafeAnalytics.LevelLose("Level 1", "Lanes");
            SafeAnalytics.GameOver("Lanes");
            Assert.Equal("", output.ToString());
            // Four calls give one start and three ends, so only StartLevel counts as a start, and
            // win, lose and game over each count as an end.
            Assert.Equal((1, 3), (starts, ends));

            EventManager.Instance = new GameObject("EventManager").AddComponent<EventManager>();
            SafeAnalytics.StartLevel("Level 1", "Lanes");
            SafeAnalytics.GameOver("Lanes");
            Assert.Contains("analytics StartLevel Level 1, Lanes", output.ToString());
            Assert.Contains("analytics GameOver Lanes", output.ToString());
        }
        finally
        {
            // Restoring the console in finally sends later output to the real console even if an
            // assertion throws.
            Console.SetOut(console);
        }
    }
}
