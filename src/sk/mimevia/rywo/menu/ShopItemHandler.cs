/*
 * Drives one shop tile. Clicking an item that is not yet purchased records it as the clicked item
 * and opens the shared buy dialog with the item's text and price, under the blur overlay. Clicking
 * a purchased item moves the selecting ring here, records it as the selected item and rewrites the
 * info text. UpdateIcon syncs the tile's name, price tag and info text from the player data and
 * the item list.
 */
using UnityEngine;
using UnityEngine.UI;
using sk.mimevia.rywo;
using TMPro;

namespace sk.mimevia.rywo.menu
{
    public class ShopItemHandler : MonoBehaviour
    {
        public int ShopItemId;
        public GameObject SelectingRing;
        public GameObject InfoPanelText;
        public bool IsPurchased;

        private GameObject PriceTagGameObject;
        private TextMeshProUGUI ItemNameText;

        public void ItemClick()
        {
            var itemShop = ItemDataHandler.Items.Find(x => x.Id == ShopItemId);

            // This check can only set the flag; it never clears a flag that is already true.
            if (GameController.controller.PlayerData.PurchasedItems.Exists(x => x == ShopItemId))
            {
                this.IsPurchased = true;
            }

            if (!IsPurchased)
            {
                // Records which item the buy dialog is open for.
                GameController.controller.ItemClicked = this.ShopItemId;

                // The dialog is shared with level purchases, so each level title, text and button
                // is hidden and the item versions are shown.
                GameController.controller.GetDialogBuy().GetComponent<MenuHandler>().IsOpen = true;              
                GameController.controller.GetDialogBuy().transform.Find("Title_BuyLevel").gameObject.SetActive(false);
                GameController.controller.GetDialogBuy().transform.Find("Title_BuyItem").gameObject.SetActive(true);
                GameController.controller.GetDialogBuy().transform.Find("Text_BuyLevel").gameObject.SetActive(false);
                GameController.controller.GetDialogBuy().transform.Find("Text_BuyItem").gameObject.SetActive(true);
                GameController.controller.GetDialogBuy().transform.Find("BuyButtonLevel").gameObject.SetActive(false);
                GameController.controller.GetDialogBuy().transform.Find("BuyButtonItem").gameObject.SetActive(true);

                GameController.controller.GetDialogBuy().transform.Find("PriceTag").transform.Find("PriceText").GetComponent<TextMeshProUGUI>().text = itemShop.Price.ToString();
               
                GameController.controller.GetDialogBuy().transform.Find("Text_BuyItem").gameObject.GetComponent<TextMeshProUGUI>().text = Lean.Localization.LeanLocalization.GetTranslationText(itemShop.Description);
                
                GameController.controller.GetBlur().GetComponent<MenuHandler>().IsOpen = true;
            }
            else
            {
                // The ring animates from its current position to this tile.
                SelectingRing.GetComponent<ShopItemSelector>().UpdateDestination(this.gameObject);
                GameController.controller.ActualItemSelected = ShopItemId;

                this.UpdateItemInfo(itemShop);
            }          
        }

        void Awake()
        {
            // Both children are looked up before UpdateIcon, which writes to both.
            PriceTagGameObject = transform.Find("PriceTag").gameObject;
            ItemNameText = transform.Find("BallName").gameObject.GetComponent<TextMeshProUGUI>();

            UpdateIcon();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void UpdateIcon()
        {

            // With no controller yet, the tile keeps its current state.
            if (GameController.controller == null)
                return;

            if (GameController.controller.PlayerData.PurchasedItems.Exists(x => x == ShopItemId))
            {
                this.IsPurchased = true;
            }
         
            var itemShop = ItemDataHandler.Items.Find(x => x.Id == ShopItemId);
            ItemNameText.text = Lean.Localization.LeanLocalization.GetTranslationText(itemShop.Name);

            // Only the selected tile rewrites the shared info text, so refreshing every tile
            // leaves it showing the selected item.
            if (GameController.controller.ActualItemSelected == ShopItemId)
            {
                this.UpdateItemInfo(itemShop);
            }

            if (IsPurchased)
            {
                PriceTagGameObject.SetActive(false);
            }
            else
            {
                PriceTagGameObject.SetActive(true);
            }
        }

        public void UpdateItemInfo(sk.mimevia.rywo.player.ItemData itemShop)
        {
            // Joins the translated name and description with " - ".
            InfoPanelText.GetComponent<TextMeshProUGUI>().text = Lean.Localization.LeanLocalization.GetTranslationText(itemShop.Name) + " - " + Lean.Localization.LeanLocalization.GetTranslationText(itemShop.Description);
        }

    }
}
