// Stand-in for Unity's UnityEngine.Social with the Google Play games platform behind it; the sign-in service is
// not rebuilt: the player always accepts, and what it is asked to show or record is printed.
using System;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                Host.Print("[play] achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            }
            callback?.Invoke(localUser.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                Host.Print("[play] score " + board + " " + score);
            }
            callback?.Invoke(localUser.authenticated);
        }

        public static void ShowAchievementsUI()
        {
            if (localUser.authenticated)
            {
                Host.Print("[play] achievements shown");
            }
        }

        public static void ShowLeaderboardUI()
        {
            if (localUser.authenticated)
            {
                Host.Print("[play] leaderboard shown");
            }
        }

        public static void SignOut()
        {
            if (localUser.authenticated)
            {
                localUser.authenticated = false;
                Host.Print("[play] signed out");
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; internal set; }

        /// <summary>
        /// Signs in at once and always reports success; Unity's local user can report failure, for
        /// example when the player cancels.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated)
            {
                authenticated = true;
                Host.Print("[play] signed in");
            }
            callback?.Invoke(true);
        }
    }
}
