// Stand-in for Unity's UI package (UnityEngine.UI) and Social API (UnityEngine): the members that the
// game's scripts and the example call. The host hands a tap to a Button's action itself. Social signs in
// on this machine, keeps the reported scores per leaderboard and prints them when the leaderboard is shown.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly Dictionary<string, List<long>> _scores = new Dictionary<string, List<long>>();

        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                _scores.TryAdd(board, new List<long>());
                _scores[board].Add(score);
            }
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboard shown" + (_scores.Count == 0 ? ": no scores" : ""));
            foreach (var board in _scores)
            {
                Console.WriteLine("leaderboard " + board.Key + ": " + string.Join(", ", board.Value.OrderDescending()));
            }
        }
    }

    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("leaderboard signed in as " + Environment.UserName);
            callback(true);
        }
    }
}
