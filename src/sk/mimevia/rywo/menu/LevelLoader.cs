/*
 * Drives one level button in the level menu. It shows or hides its Lock, BuyLevel and Star images
 * from the player's passed and purchased levels, and on click it opens the locked dialog, opens
 * the buy dialog, or loads the level through the loading screen. Level data is found by levelId in
 * LevelDataHandler and stored by RefreshLevelIcon, which Awake calls, so LoadLevel uses the data
 * found then. Dialogs and the blur overlay come from GameController and open by setting their
 * MenuHandler IsOpen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using Lean.Localization;
using sk.mimevia.rywo.menu;
using sk.mimevia.rywo;

namespace sk.mimevia.rywo.menu
{
    public class LevelLoader : MonoBehaviour
    {
        /// <summary>
        /// Zero-based; the number shown on the button is levelId + 1.
        /// </summary>
        public int levelId;
        sk.mimevia.rywo.player.LevelData levelData;

        string levelLockText = "Slow down! You have to finish level {0} before you can continue to next levels.";

        // Use this for initialization
        void Awake()
        {
            RefreshLevelIcon();
            // Needs a child named LevelNumberText; level 0 is shown as 1.
            this.transform.Find("LevelNumberText").gameObject.GetComponent<TextMeshProUGUI>().text = (levelId + 1).ToString();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RefreshLevelIcon()
        {
            // Images on this object and its active children, told apart below by their GameObject
            // names.
            Image[] levelImages = this.GetComponentsInChildren<Image>();
            levelData = GetLevelData();

            bool isPayied = false;

            // If this check throws, isPayied stays false and the BuyLevel image shows.
            try
            {
                isPayied = GameController.controller.PlayerData.PurchasedLevels.Exists(x => x == levelData.ID);
            }
            catch
            {

            }

            for (int x = 0; x < levelImages.Length; x++)
            {
                if (levelImages[x].name == "Lock")
                {
                    // Lock shows only for a locked level whose prerequisite,
                    // PassedLevelToAvailable, is not yet among the passed levels; for example, a
                    // level with prerequisite 3 unlocks once level 3 is passed.
                    if (levelData.IsLocked)
                    {
                        if (GameController.controller.PlayerData.PassedLevels.Exists(x2 => x2 == levelData.PassedLevelToAvailable))
                        {
                            levelImages[x].enabled = false;
                        }
                        else
                        {
                            levelImages[x].enabled = true;
                        }
                    }
                    else
                    {
                        levelImages[x].enabled = false;
                    }
                }

                // The BuyLevel image stays visible until the level's ID is among the purchased
                // levels.
                if (levelImages[x].name == "BuyLevel")
                {
                    if(isPayied)
                    {
                        levelImages[x].enabled = false;
                    }
                    else
                    {
                        levelImages[x].enabled = true;
                    }
                }

                // The Star marks a level the player has already passed.
                if (levelImages[x].name == "Star")
                {
                    if (GameController.controller.PlayerData.PassedLevels.Exists(x2 => x2 == levelData.ID))
                    {
                        levelImages[x].enabled = true;
                    }
                    else
                    {
                        levelImages[x].enabled = false;
                    }
                }
            }
        }

        sk.mimevia.rywo.player.LevelData GetLevelData()
        {
            return LevelDataHandler.Levels.Find(x => x.ID == levelId);
        }

        /// <summary>
        /// The checks run in order, lock first and then purchase, and only a level that has both a
        /// passed prerequisite and a purchase loads the scene. ActualLevelId is set before either
        /// check, so it changes even when a dialog opens instead.
        /// </summary>
        public void LoadLevel()
        {
            GameController.controller.ActualLevelId = levelId;

            if ((levelData.IsLocked) && (!GameController.controller.PlayerData.PassedLevels.Exists(x => x == levelData.PassedLevelToAvailable)))
            {
                GameController.controller.GetLevelLockedDialog().GetComponent<MenuHandler>().IsOpen = true;
                // The prerequisite is shown one-based, so prerequisite 4 reads as level 5.
                GameController.controller.GetLevelLockedDialog().transform.Find("Text_UnlockLevel").GetComponent<TextMeshProUGUI>().text = string.Format(LeanLocalization.GetTranslationText("LevelLockedBody"), levelData.PassedLevelToAvailable + 1);
                GameController.controller.GetBlur().GetComponent<MenuHandler>().IsOpen = true;

                return;
            }

            bool isPurchased = GameController.controller.PlayerData.PurchasedLevels.Exists(x => x == levelData.ID);

            if (!isPurchased)
            {
                GameController.controller.GetDialogBuy().GetComponent<MenuHandler>().IsOpen = true;

                // The buy dialog also serves items, so the level title, text and button are turned
                // on and the item ones off.
                GameController.controller.GetDialogBuy().transform.Find("Title_BuyLevel").gameObject.SetActive(true);
                GameController.controller.GetDialogBuy().transform.Find("Title_BuyItem").gameObject.SetActive(false);
                GameController.controller.GetDialogBuy().transform.Find("Text_BuyLevel").gameObject.SetActive(true);
                GameController.controller.GetDialogBuy().transform.Find("Text_BuyItem").gameObject.SetActive(false);
                GameController.controller.GetDialogBuy().transform.Find("BuyButtonLevel").gameObject.SetActive(true);
                GameController.controller.GetDialogBuy().transform.Find("BuyButtonItem").gameObject.SetActive(false);
                // The price tag shows the level's PriceToUnlock.
                GameController.controller.GetDialogBuy().transform.Find("PriceTag").transform.Find("PriceText").GetComponent<TextMeshProUGUI>().text = levelData.PriceToUnlock.ToString();


				// The blur overlay opens together with the buy dialog, as it does for the locked
				// dialog.
				GameController.controller.GetBlur().GetComponent<MenuHandler>().IsOpen = true;
            }
            else
            {
                // The second argument offsets FirstLevel by the level ID. For example,
                // level 2 passes FirstLevel + 2.
                LoadingScreenManager.LoadScene((int)sk.mimevia.rywo.Scene.Game, (int)sk.mimevia.rywo.Scene.FirstLevel + GameController.controller.ActualLevelId);
            }
        }
    }
}
