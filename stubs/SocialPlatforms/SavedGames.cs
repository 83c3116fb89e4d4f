// Stand-in for the Google Play saved-games store; the service is not rebuilt: slots are files in the folder
// GAME_CLOUD_DIR names (default ./cloud), so runs and save folders pointed at it share one cloud.
using System;
using System.IO;

namespace UnityEngine.SocialPlatforms
{
    public static class SavedGames
    {
        private static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "cloud") : dir;
            }
        }

        public static void Write(string slot, byte[] data)
        {
            RequireSignedIn();
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, slot), data);
            Host.Print("[play] saved game " + slot + " written");
        }

        /// <summary>The slot's bytes, or null when nothing was saved there.</summary>
        public static byte[] Read(string slot)
        {
            RequireSignedIn();
            string path = Path.Combine(Folder, slot);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        private static void RequireSignedIn()
        {
            if (!Social.localUser.authenticated)
            {
                throw new InvalidOperationException("Saved games need a signed-in player");
            }
        }
    }
}
