/*
 * Plays the main mode end to end through Launch.Run, one fresh process per run. It checks launch
 * state read from prefs, the Play lock, half-inch lane swipes, obstacle timing, and what a crash
 * prints and stores. It also covers the one-time tutorial, mute, share, the leaderboard and
 * collider fitting. The default prefs hold FirstStart=1, which skips the tutorial; runs given
 * empty prefs get it. Several runs feed one run's saved prefs into the next to check persistence.
 */
using System.Linq;
using Xunit;

public class MainGameTests
{
    // With seed 1 the player swipes right into a right-lane obstacle, which hits at about 6.3 s.
    private const string CrashInRightLane = "tap Play\nwait 5.5\nswipe right\nwait 1\n";

    [Fact]
    public void LaunchShowsTheStoredBestAndMuteAndSignsIn()
    {
        // Screen 0 is the output before any command, so stored prefs must already be applied at
        // launch.
        string launch = Launch.Run("", "Best score=42\nMute Sound=1").Screens[0];
        Assert.Contains("leaderboard signed in", launch);
        Assert.Contains("text Best score canvas: BEST SCORE: 42", launch);
        Assert.Contains("sound icon: sound off, volume 0", launch);
    }

    [Fact]
    public void PlayStartsAScoringRunAndIsLockedWhileItLasts()
    {
        // Commands map to screens: tap Play is 1, the 2 s wait is 2 (score 3), and the second tap
        // Play is 3, which must not replay the blast.
        var screens = Launch.Run("tap Play\nwait 2\ntap Play\n").Screens;
        Assert.Contains("sound blast at volume 0.9\nparticles blast play\nparticles trail play", screens[1]);
        Assert.Contains("lane centre turn 0 sprite playing", screens[1]);
        Assert.Contains("Play (not interactable)", screens[1]);
        Assert.Contains("text Score: 3", screens[2]);
        Assert.DoesNotContain("Tutor", Launch.Line(screens[2], "buttons:"));
        Assert.DoesNotContain("Share", Launch.Line(screens[2], "buttons:"));
        Assert.Contains("Play is not interactable, nothing happens", screens[3]);
        Assert.DoesNotContain("sound blast", screens[3]);
    }

    [Fact]
    public void SwipesLongerThanHalfAnInchMoveOneLane()
    {
        // Screens: the 0.6 swipe moves right (3). The 0.4 swipe is below half an inch and leaves
        // it right (5). Each default-length swipe left then moves one lane, to centre (7) and then
        // left (9).
        var screens = Launch.Run("tap Play\nswipe right 0.6\nwait 0.3\nswipe left 0.4\nwait 0.3\nswipe left\nwait 0.3\nswipe left\nwait 0.3\n").Screens;
        Assert.Contains("player: x 300 y -300 lane right", screens[3]);
        Assert.Contains("lane right", screens[5]);
        Assert.Contains("player: x 0 y -300 lane centre", screens[7]);
        Assert.Contains("player: x -300 y -300 lane left", screens[9]);
    }

    [Fact]
    public void ObstaclesSpawnEvery3Point5Over1Point5SecondsAndAreDestroyedBelowTheScreen()
    {
        // Elapsed times are 2.25 s (no obstacles), 2.4 s (all within 550 to 600) and 5.0 s. At 5.0
        // s only heights from 400 to 600 pass, so an obstacle from 2.4 s still listed lower would
        // fail.
        var screens = Launch.Run("tap Play\nwait 2.25\nwait 0.15\nwait 2.6\n").Screens;
        Assert.Empty(Launch.ObstacleHeights(screens[2]));
        Assert.All(Launch.ObstacleHeights(screens[3]), y => Assert.InRange(y, 550, 600));
        Assert.NotEmpty(Launch.ObstacleHeights(screens[3]));
        Assert.All(Launch.ObstacleHeights(screens[4]), y => Assert.InRange(y, 400, 600));
    }

    [Fact]
    public void CrashShowsTheResultStoresTheBestAndReturnsToTheStart()
    {
        // CrashInRightLane takes screens 1 to 4, and the hit at about 6.3 s lands in screen 4. The
        // 4.5 s wait (5) returns to the start, and the new run's tap Play, swipe left and wait are
        // screens 6 to 8.
        var (screens, prefs) = Launch.Run(CrashInRightLane + "wait 4.5\ntap Play\nswipe left\nwait 0.5\n");
        Assert.Contains("sound blast at volume 0.9\nparticles blast play\nparticles trail stop\nlog VSASAL", screens[4]);
        Assert.Contains("text Best score: Best score: \\n9\ntext Lose score: Score: \\n9", screens[4]);
        Assert.Contains("log Score reported: True\nad interstitial shown", screens[4]);
        Assert.Contains("lane centre", screens[4]);
        Assert.Contains("Best score=9", prefs);
        Assert.Contains("player: x 0 y -300 lane centre turn 0 sprite waiting", screens[5]);
        Assert.Contains("buttons: Play, Leaderboard, Tutor, Share,", screens[5]);
        Assert.DoesNotContain("text Score", screens[5]);
        // The next run starts from the centre lane, so one swipe left reaches the left lane.
        Assert.Contains("lane left", screens[8]);
    }

    [Fact]
    public void ARunThatScoresLessLeavesTheStoredBestAlone()
    {
        // A stored best of 50 beats this run's 9, so there is no report and the prefs keep 50.
        var (screens, prefs) = Launch.Run(CrashInRightLane, "FirstStart=1\nBest score=50");
        Assert.Contains("text Best score: Best score: \\n50\ntext Lose score: Score: \\n9", screens[4]);
        Assert.DoesNotContain("Score reported", screens[4]);
        Assert.Contains("Best score=50", prefs);
    }

    [Fact]
    public void FirstPlayRunsTheTutorialOnceThroughBothStops()
    {
        // Empty prefs start the tutorial. At 3.5 s the run holds with score 5 and the centre
        // obstacle at 100, and it is unchanged 0.3 s later. A right swipe resumes it, and at the
        // second stop a left swipe resumes it again. Afterwards FirstStart=1 is saved, and a run
        // from those prefs shows no hint.
        var (screens, prefs) = Launch.Run("tap Play\nwait 3.5\nwait 0.3\nswipe right\nwait 0.5\nwait 3.2\nswipe left\nwait 1\nwait 3\n", "");
        Assert.Contains("text Score: 5", screens[2]);
        Assert.Contains("obstacle centre y 100", screens[2]);
        Assert.Contains("hint: swipe right", screens[2]);
        Assert.Contains("text Score: 5", screens[3]);
        Assert.Contains("lane right", screens[5]);
        Assert.All(Launch.ObstacleHeights(screens[5], "centre"), y => Assert.True(y < 100));
        Assert.Contains("obstacle right y 100", screens[6]);
        Assert.Contains("hint: swipe left", screens[6]);
        Assert.Contains("lane centre", screens[8]);
        Assert.Contains("FirstStart=1", prefs);
        Assert.Matches("log (One|Two)", screens[9]);
        Assert.DoesNotContain("hint:", Launch.Run("tap Play\nwait 3.6\n", prefs).Screens[2]);
        // A swipe long after the hint is fully shown still fades it out.
        Assert.DoesNotContain("hint:", Launch.Run("tap Play\nwait 6.5\nswipe right\nwait 1.5\n", "").Screens[4]);
    }

    [Fact]
    public void SoundAndMusicMuteStoreAndTurnTheIcon()
    {
        var (screens, prefs) = Launch.Run("tap Sound\nwait 1\ntap Music\n");
        Assert.Contains("log Volume: 0\nanalytics ButtonClick Volume Sound: 0", screens[1]);
        Assert.Contains("sound icon: sound off, volume 0", screens[2]);
        Assert.Contains("log Volume: 0\nanalytics ButtonClick Volume Music: 0", screens[3]);
        Assert.Contains("Mute Sound=1", prefs);
        Assert.Contains("Mute Music=1", prefs);
        // The muted prefs from the first run turn Play's blast to volume 0, compared with 0.9 when
        // unmuted.
        Assert.Contains("sound blast at volume 0\n", Launch.Run("tap Play\n", prefs).Screens[1]);
        // Music back on leaves the muted sound muted.
        Assert.Contains("log Volume: 0\n", Launch.Run("tap Music\nwait 1\ntap Music\n", "Mute Sound=1").Screens[3]);
    }

    [Fact]
    public void ShareHandsTheBestScoreToTheShareSheet()
    {
        // 1234 must appear with a thousands separator as 1,234.
        Assert.Contains("My High Score: 1,234 #GeometricalMaze", Launch.Run("tap Share\n", "Best score=1234").Screens[1]);
    }

    [Fact]
    public void LeaderboardListsTheReportedBest()
    {
        // After the four crash commands, tap Leaderboard is screen 5 and lists the reported 9.
        var screens = Launch.Run(CrashInRightLane + "tap Leaderboard\n").Screens;
        Assert.Contains("leaderboard grp.geometricalmazeleaderboard: 9", screens[5]);
    }

    [Fact]
    public void AutoFitColliderSizesTheSphereAndTheBoxToTheirRects()
    {
        // Fitted to 100 x 100 rects, the players are hit while the obstacle is still above y -235;
        // unfitted colliders are hit later, about 50 lower.
        var main = Launch.Run("tap Play\nswipe left\nwait 3.4\n" + Launch.Frames(60)).Screens.First(s => s.Contains("VSASAL"));
        // First picks the earliest screen holding the log line that crash screens print, so the
        // left-lane height shown is from the frame of the hit.
        Assert.InRange(Launch.ObstacleHeights(main, "left").Single(), -235, -200);
        var classic = Launch.Run("tap Start\nwait 2.5\n" + Launch.Frames(60), seed: 2).Screens.First(s => s.Contains("VSASAL"));
        Assert.InRange(Launch.ObstacleHeights(classic, "centre").Single(), -235, -200);
    }
}
