// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the sign-in service (Google Play Games).
// The player is never signed in: Authenticate, ReportScore and ReportProgress call back false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        /// <summary>
        /// Only prints a line, while Unity's Social.ShowAchievementsUI opens the platform's
        /// achievements screen.
        /// </summary>
        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Google Play: achievements (not signed in)");
        }

        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
    }
}
