/*
 * Serializable record of a player's progress, purchases, settings and counters. Merge folds
 * another record into this one by keeping the higher skill levels and the union of id lists.
 * Playing time accumulates through SetLoadedTime, which sets a start mark, and then repeated
 * UpdateTotalPlayingTime calls. ShowAdsInGame derives ad display from PurchasedProducts.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace sk.mimevia.rywo.player
{
    [System.Serializable]
    public class PlayerData {

        /// <summary>
        /// The list properties start null here; Merge and ToString need PurchasedItems,
        /// PurchasedLevels and PassedLevels to be assigned before use.
        /// </summary>
        public PlayerData() {
        }

        public List<int> PurchasedLevels { get; set; }

        public List<int> PurchasedItems { get; set; }

        public List<int> PassedLevels { get; set; }

        public int PurchasedJumpLevel { get; set; }

        public int PurchasedMagnetLevel { get; set; }

        public int PurchasedBonusLevel { get; set; }

        public int PurchasedMaxLivesLevel { get; set; }

        public bool SoundEnabled { get; set; }

        public bool MusicEnabled { get; set; }

        public bool UseJoystick { get; set; }

        public string SelectedLanguage { get; set; }

        public int Coins { get; set; }

        public DateTime LastTimePlayed { get; set; }

        public int CoinsCollected { get; set; }

        public int Jumps { get; set; }

        public bool ConnectedToGooglePlay { get; set; }

        public string SaveVersion { get; set; }

        public int DailyBonusChain = 0;

        //Products in store which were already purchased by player.
        public List<string> PurchasedProducts = new List<string>();

        /// <summary>
        /// Ads show only when no store product has been bought, so any single purchase turns them
        /// off. A null list is replaced with an empty one first, which counts as no purchases.
        /// </summary>
        public bool ShowAdsInGame() {
            if (PurchasedProducts == null) {
                PurchasedProducts = new List<string>();
            }
            if (PurchasedProducts.Count > 0) {
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Running total plus the mark from which the next interval is measured.
        /// </summary>
        private TimeSpan mPlayingTime;
        private DateTime mLoadedTime;


        /// <summary>
        /// Adds time since the mark, then moves the mark to now so the next call does not count it
        /// again: marked at 10:00 and called at 10:05 adds 5 minutes. Without SetLoadedTime first,
        /// the mark is DateTime's default and the first call adds the whole span since then.
        /// </summary>
        public void UpdateTotalPlayingTime() {
            var timePlayed = DateTime.Now.Subtract(this.mLoadedTime);
            this.mPlayingTime = this.mPlayingTime.Add(timePlayed);
            this.mLoadedTime = DateTime.Now;
        }

        public void SetLoadedTime() {
            this.mLoadedTime = DateTime.Now;
        }

        public TimeSpan GetTotalTime() {
            return this.mPlayingTime;
        }

        /// <summary>
        /// Skill levels take the maximum: 2 here and 3 in data gives 3. Id lists take a union
        /// without removal: {1,2} merged with {1,4} becomes {1,2,4}. Coins, settings and counters
        /// are not merged, and duplicates already in this record stay.
        /// </summary>
        public void Merge(PlayerData data) {

            if (data.PurchasedBonusLevel > this.PurchasedBonusLevel) {
                this.PurchasedBonusLevel = data.PurchasedBonusLevel;
            }
            if (data.PurchasedJumpLevel > this.PurchasedJumpLevel) {
                this.PurchasedJumpLevel = data.PurchasedJumpLevel;
            }
            if (data.PurchasedMagnetLevel > this.PurchasedMagnetLevel) {
                this.PurchasedMagnetLevel = data.PurchasedMagnetLevel;
            }
            if (data.PurchasedMaxLivesLevel > this.PurchasedMaxLivesLevel) {
                this.PurchasedMaxLivesLevel = data.PurchasedMaxLivesLevel;
            }

            foreach (int purchasedItem in data.PurchasedItems) {
                if (!this.PurchasedItems.Exists(a => { return a == purchasedItem; })) {
                    this.PurchasedItems.Add(purchasedItem);
                }
            }
            foreach (int purchasedLevel in data.PurchasedLevels) {
                if (!this.PurchasedLevels.Exists(a => { return a == purchasedLevel; })) {
                    this.PurchasedLevels.Add(purchasedLevel);
                }
            }
            foreach (int passed in data.PassedLevels) {
                if (!this.PassedLevels.Exists(a => { return a == passed; })) {
                    this.PassedLevels.Add(passed);
                }
            }
        }

        /// <summary>
        /// Lists the three id collections with ", " after every element, for example "Pur.Levels:
        /// 0, 3, Pur.Items: 1, PassedLevels: ". Other fields are not included.
        /// </summary>
        public override string ToString() {
            string result = "Pur.Levels: ";
            foreach(int a in this.PurchasedLevels) {
                result += a.ToString() + ", ";
            }
            result += "Pur.Items: ";
            foreach (int a in this.PurchasedItems) {
                result += a.ToString() + ", ";
            }
            result += "PassedLevels: ";
            foreach (int a in this.PassedLevels) {
                result += a.ToString() + ", ";
            }
            return result;
        }
    }
}
