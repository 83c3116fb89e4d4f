/*
 * Switches the Lean Localization language and then refreshes every shop item: each one updates its
 * icon, and the selected item also gets the selection ring moved onto it and its info refilled.
 * The items come from ShopItemGenerator in Start, so SwitchLanguage depends on Start having run
 * first.
 */
using System.Linq;
using UnityEngine;

public class LanguageSwitch : MonoBehaviour
{
    public GameObject[] items;
    public GameObject itemsScrollBar;

    // Use this for initialization
    void Start()
    {
        // Replaces any Inspector-assigned array with the generator's current items.
        items = ShopItemGenerator.items.Values.ToArray();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SwitchLanguage(string language)
    {
        Lean.Localization.LeanLocalization.CurrentLanguage = language;

        RefreshItemsIcons();
    }

    public void RefreshItemsIcons()
    {
        float scrollValue = 0f;

        for (int x = 0; x < items.Length; x++)
        {
            GameObject item = items[x];

            sk.mimevia.rywo.menu.ShopItemHandler sih = item.GetComponent<sk.mimevia.rywo.menu.ShopItemHandler>();

            sih.UpdateIcon();

            if(sih.ShopItemId == sk.mimevia.rywo.GameController.controller.ActualItemSelected)
            {
                sk.mimevia.rywo.player.ItemData data = ItemDataHandler.Items.Find(x2 => x2.Id == sih.ShopItemId);

                sih.SelectingRing.GetComponent<ShopItemSelector>().UpdateDestination(item.gameObject);
                sih.UpdateItemInfo(data);

                // Keeps the selected item's local x for scrolling; if several items match, the
                // last one wins.
                scrollValue = item.transform.localPosition.x;
            }
        }

        // Only positions beyond 900 move the scrollbar, to x / 200; for example, x = 1000 sets the
        // value to 5.
        if (scrollValue > 900)
        {
            itemsScrollBar.GetComponent<UnityEngine.UI.Scrollbar>().value = scrollValue / 200f;
        }
    }
}
