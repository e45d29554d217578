/*
 * Wraps the AMAnalytics EventManager so that game code can report button clicks, level progress,
 * loot and in-app purchase events without checking whether analytics exists. Each method passes
 * its arguments to the matching static EventManager call only when EventManager.Instance is
 * non-null, and otherwise drops the event. The level methods also raise two static C# events:
 * StartEvent when a level starts, and EndEvent on a win, a loss or game over. These fire whether
 * or not analytics is present.
 */
using UnityEngine;
using AMAnalytics;

public static class SafeAnalytics
{
    public delegate void EmptyEventType ();

    /// <summary>
    /// Both events start with an empty handler, so invoking them with no outside subscribers does
    /// not throw a NullReferenceException.
    /// </summary>
    public static event EmptyEventType EndEvent = () => { };
    public static event EmptyEventType StartEvent = () => { };

    public static void ButtonClick(string name)
    {
        if (EventManager.Instance != null)
        {
            EventManager.ButtonClick(name);
        }

    }

    public static void StartLevel(string name, string LevelMode)
    {
        if (EventManager.Instance != null)
        {
            EventManager.StartLevel(name, LevelMode);
        }
        // Raised after the guard, so listeners run even when no EventManager instance exists.
        StartEvent();

    }

    public static void LevelWin(string name, string LevelMode)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.LevelWin(name, LevelMode);
       	}
        // LevelWin, LevelLose and GameOver all raise the same EndEvent, so a subscriber cannot
        // tell which of the three ended play.
        EndEvent();
    }

    public static void LevelLose(string name, string LevelMode)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.LevelLose(name, LevelMode);
       	}
        EndEvent();

    }

    public static void GameOver(string LevelMode)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.GameOver(LevelMode);
       	}
        EndEvent();

    }

    public static void LootAppend(string name, int volume)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.LootAppend(name, volume);
       	}
    }

    public static void LootConsume(string name, int volume, string target)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.LootConsume(name, volume, target);
       	}
    }

    public static void InappShopButtonClick()
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.InappShopButtonClick();
       	}
    }

    public static void InappItemButtonClick(string name, string inappItemID)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.InappItemButtonClick(name, inappItemID);
       	}
    }

    public static void InappPurchaseCompleted(string inappItemID)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.InappPurchaseCompleted(inappItemID);
       	}
    }

    public static void InappPurchaseFailed(string inappItemID)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.InappPurchaseFailed(inappItemID);
       	}
    }

    public static void InappPurchaseCancelled(string inappItemID)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.InappPurchaseCancelled(inappItemID);
       	}
    }

    public static void InappPurchaseRefunded(string inappItemID)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.InappPurchaseRefunded(inappItemID);
       	}
    }

    /// <summary>
    /// Unlike the other purchase methods, this one reports a bool outcome rather than an item id.
    /// </summary>
    public static void InappPurchaseRestored(bool result)
    {
       	if (EventManager.Instance != null)
       	{
           	EventManager.InappPurchaseRestored(result);
       	}
    }
}
