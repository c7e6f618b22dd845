/*
 * Holds the shared layer numbers, PlayerPrefs keys and link targets that the rest of the game
 * reads, plus the enum that tells real currency from virtual currency.
 */
using UnityEngine;

public enum CurrencyType
{
    REAL,
    VIRTUAL
}

public static class CONSTANT
{
    /// <summary>
    /// These numbers are compared with GameObject.layer, so each must equal the index given to that
    /// layer in the project settings.
    /// </summary>
    public const int PLAYER_LAYER = 8;
    public const int PLATFORM_LAYER = 9;
    public const int RUBY_LAYER = 10;
    public const int OBSTACLE_LAYER = 11;
    public const int EXCLUDE_DAY_NIGHT_LAYER = 12;
    public const int SPEED_LAYER = 13;
    public const string BEST_SCORE_KEY = "best_score_key";
    public const string LAST_SCORE_KEY = "last_score_key";
    public const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
    public const string RATE_URL = "https://store.example/app";
    public const string FB_PAGE = "https://social.example/page";
    public const string MORE = "https://store.example/developer";
}
