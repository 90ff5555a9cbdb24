/*
 * Mutable static fields hold API keys, the game name, and the player's name, ranking and score.
 */
using UnityEngine;

public class GameConstants {
    public static string API_KEY = "YOUR_API_KEY";
    public static string SECRET_KEY = "YOUR_SECRET_KEY";
    public static string gameName = "NinjaAlliance";
    public static string UserName = "Guest";
    public static string MyRanking = string.Empty;
    /// <summary>
    /// Starts at 0, the default for an unassigned static double.
    /// </summary>
    public static double MyScore;
}
