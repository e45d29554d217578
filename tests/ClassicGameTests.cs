/*
 * Plays the classic mode through the built example. Launch.Run starts a fresh process with a
 * script, a prefs file and a seed, then returns one printed screen per command. The tests cover
 * start, lane swipes, a crash and its recovery, and restart. Screen indices count commands from 1,
 * so each assertion points at the state after a given command.
 */
using Xunit;

public class ClassicGameTests
{
    // With seed 2 an obstacle comes down the centre lane and hits the waiting player at about 3.1 s.
    private const string Crash = "tap Start\nwait 3.5\nwait 0.5\nwait 2\n";

    [Fact]
    public void StartHidesItselfShowsThePlayerAndSendsTheSideButtonsOut()
    {
        // Screen 1 is what tap Start printed and screen 2 what the following wait printed.
        var screens = Launch.Run("tap Start\nwait 1\n").Screens;
        Assert.Contains("particles classic blast play", screens[1]);
        Assert.Contains("classic player: x 0 y -300 lane centre", screens[1]);
        Assert.DoesNotContain("Start", Launch.Line(screens[1], "buttons:"));
        Assert.DoesNotContain("Classic", Launch.Line(screens[2], "buttons:"));
    }

    [Fact]
    public void SwipesLongerThanAQuarterInchChangeLaneWhileTheScoreGrows()
    {
        // The 0.2 swipe is below the quarter-inch threshold, so screen 3 still shows the centre
        // lane. The 0.3 swipe passes it, so screen 5 shows x 300 in the right lane.
        var screens = Launch.Run("tap Start\nswipe right 0.2\nwait 0.5\nswipe right 0.3\nwait 0.5\nwait 1\n", seed: 2).Screens;
        Assert.Contains("classic player: x 0 y -300 lane centre", screens[3]);
        Assert.Contains("classic player: x 300 y -300 lane right", screens[5]);
        Assert.Contains("text Classic score: 4", screens[6]);
        Assert.NotEmpty(Launch.ObstacleHeights(screens[6]));
    }

    [Fact]
    public void CrashFlipsShowsTheResultAndBringsThePlayerBack()
    {
        // In the Crash script, the hit at about 3.1 s falls inside the 3.5 s wait (screen 2). The
        // next 0.5 s (screen 3) shows the turn and a locked Restart, and 2 s later (screen 4)
        // Restart is live again. The empty prefs let 6 become the stored best.
        var (screens, prefs) = Launch.Run(Crash, "", 2);
        Assert.Contains("log VSASAL\nparticles classic blast play", screens[2]);
        Assert.Contains("text Classic best score: Best score: \\n6\ntext Classic lose score: Score: \\n6", screens[2]);
        Assert.Contains("Best score=6", prefs);
        Assert.Contains("classic player: x 0 y -300 lane centre turn 175", screens[3]);
        Assert.Contains("Restart (not interactable), ClassicLeft, ClassicRight", screens[3]);
        Assert.Contains("classic player: x 0 y -300 lane centre turn 0 sprite classic waiting", screens[4]);
        Assert.Contains("Restart, ClassicLeft", screens[4]);
        // The side buttons ease back in at LogicStart's speed: a tenth of a second after the turn
        // reaches 175 they are still off screen.
        screens = Launch.Run("tap Start\nwait 3.4\n" + Launch.Frames(20), "", 2).Screens;
        int turned = System.Array.FindIndex(screens, s => s.Contains("turn 175"));
        Assert.DoesNotContain("ClassicLeft", Launch.Line(screens[turned + 6], "buttons:"));
    }

    [Fact]
    public void RestartResetsTheScoreAndHoldsSpawningForASecond()
    {
        // Restart is screen 5. After another 0.9 s (screen 6) the score is still 0, and by 1.4 s
        // (screen 7) it is 1, with no One or Two log line in either.
        var screens = Launch.Run(Crash + "tap Restart\nwait 0.9\nwait 0.5\n", "", 2).Screens;
        Assert.Contains("particles classic blast play", screens[5]);
        Assert.Contains("text Classic score: 0", screens[5]);
        Assert.Contains("Restart (not interactable)", screens[5]);
        Assert.Contains("text Classic score: 0", screens[6]);
        Assert.Contains("text Classic score: 1", screens[7]);
        Assert.DoesNotMatch("log (One|Two)", screens[6] + screens[7]);
    }
}
