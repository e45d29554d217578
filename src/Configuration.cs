/*
 * Static settings read elsewhere: leaderboard and achievement IDs, product identifiers and a
 * version string.
 */
using System;

public static class Configuration
{
    public static string LeaderBoardID = "grp.geometricalmazeleaderboard";
    public static string AchievementID = "";
    public static string[] ProductIdentifiers = new string[0];
    public static string Version = "1.0.0";
}
