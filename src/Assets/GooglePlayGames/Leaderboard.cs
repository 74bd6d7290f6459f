/*
 * Holds a progress-report delegate that takes an id, a double progress value and a bool callback,
 * plus a static class of string constants naming five achievements and one leaderboard.
 */
namespace GooglePlayGames {
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
public static class Leaderboard {
    public const string achievement_i_will_survive = "YOUR_ACHIEVEMENT_ID_I_WILL_SURVIVE";
    public const string leaderboard_zombie_forest_leaderboard = "YOUR_LEADERBOARD_ID_ZOMBIE_FOREST";
    public const string achievement_kill_them_all = "YOUR_ACHIEVEMENT_ID_KILL_THEM_ALL";
    public const string achievement_misanthrope = "YOUR_ACHIEVEMENT_ID_MISANTHROPE";
    public const string achievement_lord_of_guns = "YOUR_ACHIEVEMENT_ID_LORD_OF_GUNS";
    public const string achievement_survival_master = "YOUR_ACHIEVEMENT_ID_SURVIVAL_MASTER";
}
