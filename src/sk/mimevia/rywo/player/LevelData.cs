/*
 * Holds one level's unlock rules, background and best score. The constructor copies its five
 * arguments into properties under different names, and BestScore is left at 0.
 */
using System;
using UnityEngine;

namespace sk.mimevia.rywo.player
{
    [System.Serializable]
    public class LevelData 
    {
        /// <summary>
        /// Price becomes PriceToUnlock and PassedLevelId becomes PassedLevelToAvailable.
        /// </summary>
        public LevelData(int Id, bool isLocked, int Price, int PassedLevelId, int bgId) {
            ID = Id;
            IsLocked = isLocked;
            PriceToUnlock = Price;
            PassedLevelToAvailable = PassedLevelId;
            BgId = bgId;
        }

        public int ID { get; set; }

        public int PriceToUnlock { get; set; }

        public int PassedLevelToAvailable { get; set; }

        public int BestScore { get; set; }

        public bool IsLocked { get; set; }

        public int BgId { get; set; }
    }
}
