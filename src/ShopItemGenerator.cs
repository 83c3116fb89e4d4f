/*
 * Builds the shop's row of item tiles: Awake clones the ShopItem template once for each entry in
 * ItemDataHandler.Items and lays the clones out left to right inside this RectTransform. Each tile
 * then gets its name, image, handler fields and purchased flag. The tile of the currently selected
 * item also moves the selecting ring and fills the info text. The static items map from id to tile
 * lets ResetPurchase re-sync the purchased flags later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using sk.mimevia.rywo;
using sk.mimevia.rywo.player;
using sk.mimevia.rywo.menu;
using System;
using TMPro;

public class ShopItemGenerator : MonoBehaviour {

	public GameObject ShopItem, SelectingRing, InfoTextObject;
	public List<Sprite> Images;
	public float ItemSizeMultiplicant = 1.5f;

	public static Dictionary<int, GameObject> items;


	void Awake()
	{
		LoadItems();
	}

	public void LoadItems()
	{
		// Creates a new map on every call; a duplicate item id would make Add throw.
		items = new Dictionary<int, GameObject> ();

		float size = Math.Abs (ShopItem.transform.GetComponent<RectTransform>().rect.height );

		float startPosition = size;

		// Width is count × step plus one extra tile height; with 4 items, height 100 and
		// multiplier 1.5 it is 4 × 150 + 100 = 700. The height stays 350.
		this.GetComponent<RectTransform> ().sizeDelta = new Vector2 (ItemDataHandler.Items.Count * (size * ItemSizeMultiplicant) + size, 350);

		foreach (var item in ItemDataHandler.Items) {
			
			var obj = Instantiate (ShopItem, this.transform.position, this.transform.rotation);

			items.Add (item.Id, obj);

			obj.SetActive (true);
			obj.transform.SetParent (this.transform);
			obj.transform.localScale = new Vector3 (1, 1, 1);

			var pos = obj.transform.position;

			pos.y = 0;
			pos.x = startPosition;

			obj.transform.localPosition = pos;

			// Convert.ToInt16 rounds the step to a whole number; with size 100 and multiplier 1.5,
			// tiles sit at x = 100, 250, 400 and so on.
			startPosition += System.Convert.ToInt16(size * ItemSizeMultiplicant);

			obj.transform.Find ("BallName").gameObject.GetComponent<TextMeshProUGUI> ().text = Lean.Localization.LeanLocalization.GetTranslationText(item.Name);
			// ImageId indexes Images, so every item needs a sprite at that index.
			obj.transform.Find ("Mask").gameObject.transform.Find ("BallImage").GetComponent<Image>().sprite = Images[item.ImageId];
			var itemHandler = obj.GetComponent<ShopItemHandler> ();
			itemHandler.ShopItemId = item.Id;
			itemHandler.SelectingRing = SelectingRing;
			itemHandler.InfoPanelText = InfoTextObject;

			if (GameController.controller.PlayerData.PurchasedItems.Contains(item.Id))
			{
				itemHandler.IsPurchased = true;
			}
			else
			{
				itemHandler.IsPurchased = false;
			}

			if (GameController.controller.ActualItemSelected == item.Id) {
				SelectingRing.GetComponent<ShopItemSelector>().InitializationObject = obj;
				SelectingRing.GetComponent<ShopItemSelector>().UpdateDestination(obj);

				InfoTextObject.GetComponent<TextMeshProUGUI>().text = Lean.Localization.LeanLocalization.GetTranslationText(item.Description);
			}

			obj.GetComponent<ShopItemHandler> ().UpdateIcon ();
		}


	}

	public void PointSelectorToFirstItem()
	{
	}
	
	public static void ResetPurchase()
	{
		foreach (var item in items) {
			
			if (GameController.controller.PlayerData.PurchasedItems.Contains (item.Key)) {
				item.Value.GetComponent<ShopItemHandler>().IsPurchased = true;
			} else {
				item.Value.GetComponent<ShopItemHandler>().IsPurchased = false;
			}

		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
