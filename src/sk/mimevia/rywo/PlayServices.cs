using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using sk.mimevia.rywo.player;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace sk.mimevia.rywo
{
    /// <summary>
    /// Google Play sign-in, leaderboard and saved games. The save file travels to the cloud as it
    /// is on disk and comes back merged into the loaded progress.
    /// </summary>
    public class PlayServices
    {
        public bool Authenticated
        {
            get { return Social.localUser.authenticated; }
        }

        public void Authenticate()
        {
            if (!Authenticated)
            {
                SignIn();
            }
        }

        public void SignIn()
        {
            Social.localUser.Authenticate(OnSignedIn);
        }

        private void OnSignedIn(bool success)
        {
            // GameController.Load calls in while its save file is open, already connected, so the
            // cloud save is merged and saved here only on the first connection.
            if (success && !GameController.controller.PlayerData.ConnectedToGooglePlay)
            {
                GameController.controller.PlayerData.ConnectedToGooglePlay = true;
                LoadFromCloud();
                GameController.controller.Save(false);
            }
        }

        public void SignOff()
        {
            Social.SignOut();
        }

        public void ShowLeaderboard()
        {
            Social.ShowLeaderboardUI();
        }

        public void SaveToCloud(string file)
        {
            if (Authenticated)
            {
                SavedGames.Write(file, File.ReadAllBytes(Application.persistentDataPath + "/" + file));
            }
        }

        public void LoadFromCloud()
        {
            if (!Authenticated)
            {
                return;
            }
            byte[] data = SavedGames.Read(GameController.SAVE_FILENAME);
            if (data == null)
            {
                return;
            }
            using (MemoryStream stream = new MemoryStream(data))
            {
                GameController.controller.PlayerData.Merge((PlayerData)new BinaryFormatter().Deserialize(stream));
            }
        }
    }
}
