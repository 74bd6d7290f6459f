// Stand-in for the Google Play Games plug-in (GooglePlayGames and the Android Gms types that the files under
// src/Assets/GooglePlayGames name): the sign-in service. The player is never signed in.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private PlayGamesPlatform()
        {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        // As in the plug-in, the first configuration given is the one kept.
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine("Google Play: leaderboard " + leaderboardId + " (not signed in)");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public Builder()
            {
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    // Types only: named by IClientImpl in src/.
    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }

    public enum Gravity
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    // Type only: named by IClientImpl in src/.
    public class PlatformConfiguration
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    // Types only: named by Result.cs and Stats.cs in src/ (which define Result and ResultCallback).
    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    // Type only: named by Stats.cs in src/.
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
