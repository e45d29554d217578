using UnityEngine;

/// <summary>
/// The leaderboard over Unity's Social API. A plain class, so that Effects.Awake can use it whatever
/// the order in which the scene's objects wake.
/// </summary>
public class GameCenter
{
    public static GameCenter Instance = new GameCenter();
    public static bool _authenticated;

    public void Initialize()
    {
        Social.localUser.Authenticate(success => _authenticated = success);
    }

    public void ReportScore(int score)
    {
        Social.ReportScore(score, Configuration.LeaderBoardID, success => Debug.Log("Score reported: " + success));
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
