// Stand-ins for the third-party SDKs that the game calls: the analytics SDK (AMAnalytics), the ad SDK
// (AMEvents) and the native share plugin (ShareBunch). Each prints what it is handed, as the service
// or the platform would receive it.
using System;
using UnityEngine;

namespace AMAnalytics
{
    /// <summary>The scene holds one; its Awake makes it the Instance that SafeAnalytics looks for.</summary>
    public class EventManager : MonoBehaviour
    {
        public static EventManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public static void ButtonClick(string name) => Send(nameof(ButtonClick), name);

        public static void StartLevel(string name, string levelMode) => Send(nameof(StartLevel), name, levelMode);

        public static void LevelWin(string name, string levelMode) => Send(nameof(LevelWin), name, levelMode);

        public static void LevelLose(string name, string levelMode) => Send(nameof(LevelLose), name, levelMode);

        public static void GameOver(string levelMode) => Send(nameof(GameOver), levelMode);

        public static void LootAppend(string name, int volume) => Send(nameof(LootAppend), name, volume);

        public static void LootConsume(string name, int volume, string target) => Send(nameof(LootConsume), name, volume, target);

        public static void InappShopButtonClick() => Send(nameof(InappShopButtonClick));

        public static void InappItemButtonClick(string name, string inappItemID) => Send(nameof(InappItemButtonClick), name, inappItemID);

        public static void InappPurchaseCompleted(string inappItemID) => Send(nameof(InappPurchaseCompleted), inappItemID);

        public static void InappPurchaseFailed(string inappItemID) => Send(nameof(InappPurchaseFailed), inappItemID);

        public static void InappPurchaseCancelled(string inappItemID) => Send(nameof(InappPurchaseCancelled), inappItemID);

        public static void InappPurchaseRefunded(string inappItemID) => Send(nameof(InappPurchaseRefunded), inappItemID);

        public static void InappPurchaseRestored(bool result) => Send(nameof(InappPurchaseRestored), result);

        private static void Send(string name, params object[] values)
        {
            Console.WriteLine("analytics " + name + " " + string.Join(", ", values));
        }
    }
}

namespace AMEvents
{
    public static class Ad
    {
        public static class Interstitial
        {
            /// <summary>One is loaded from the start, and the next loads as soon as one is shown.</summary>
            public static bool IsInterstitialLoaded() => true;
        }
    }

    public static class AMEvents
    {
        public static void OnApplicationInactive() => Console.WriteLine("ad interstitial shown");
    }
}

public class ShareBunch
{
    private static readonly ShareBunch _instance = new ShareBunch();

    public static ShareBunch GetInstance() => _instance;

    public void ShareText(string text) => Console.WriteLine("share sheet: " + text);
}
