/*
 * Refreshes every shop tile by calling UpdateIcon on each child of ShopScroller.
 */
using UnityEngine;
using sk.mimevia.rywo;


namespace sk.mimevia.rywo.menu
{
    public class ShopItemUpdater : MonoBehaviour
    {

        public GameObject ShopScroller;

        void Awake()
        {

        }

        public void RefreshIcons()
        {
            for (int i = 0; i < ShopScroller.transform.childCount; i++)
            {
                // Every child must carry a ShopItemHandler, since the result is used without a
                // check.
                var itemHandler = ShopScroller.transform.GetChild(i).GetComponent<ShopItemHandler>();
                itemHandler.UpdateIcon();

            }
        }

        public void SelectCorrectPlayer()
        {
        }
    }
}
