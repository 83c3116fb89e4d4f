/*
 * Drives one shop skill button. Each frame it shows the purchased level of the skill that matches
 * ShopItemId. On click it opens the shared skill dialog and the blur, shows only this skill's text
 * and buy button, and shows the price of the next level. Levels come from PlayerData, prices from
 * SkillDataHandler.Skills, and the dialog and blur are fetched from GameController.controller on
 * every use. ItemClicked on the controller records which item opened the dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopSkillHandler : MonoBehaviour {

    /// <summary>
    /// Compared against SkillDataHandler.SKILLS values. An ID that matches none leaves the level at
    /// 0 in UpdateIcon.
    /// </summary>
    public int ShopItemId;

    void Awake() {
        UpdateIcon();
    }

    // Update is called once per frame
    void Update() {
        // Polled every frame, so the label follows purchases made elsewhere without an explicit
        // refresh.
        UpdateIcon();
    }

    public void UpdateIcon() {
        // Returns while the controller or its PlayerData is missing, for example when Awake runs
        // before they exist; Update fills the label later.
        if (sk.mimevia.rywo.GameController.controller == null || sk.mimevia.rywo.GameController.controller.PlayerData == null) {
            return;
        }

        int level = 0;

        if (this.ShopItemId == (int)SkillDataHandler.SKILLS.JUMP) {
            level = sk.mimevia.rywo.GameController.controller.PlayerData.PurchasedJumpLevel;
        }

        if (this.ShopItemId == (int)SkillDataHandler.SKILLS.MAGNET) {
            level = sk.mimevia.rywo.GameController.controller.PlayerData.PurchasedMagnetLevel;
        }

        if (this.ShopItemId == (int)SkillDataHandler.SKILLS.BONUS) {
            level = sk.mimevia.rywo.GameController.controller.PlayerData.PurchasedBonusLevel;
        }

        if (this.ShopItemId == (int)SkillDataHandler.SKILLS.LIVES) {
            level = sk.mimevia.rywo.GameController.controller.PlayerData.PurchasedMaxLivesLevel;
        }

        transform.Find("SkillLevelCicle").transform.Find("SkillLevelText").gameObject.GetComponent<TextMeshProUGUI>().text = level.ToString();
    }

    /// <summary>
    /// Hides all five skill texts and all four buy buttons, so ItemClick can then enable only the
    /// ones for this item.
    /// </summary>
    private void HideFields() {
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdateJump").gameObject.SetActive(false);
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdateMagnet").gameObject.SetActive(false);
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdateBonus").gameObject.SetActive(false);
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdateLives").gameObject.SetActive(false);
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdate_Max").gameObject.SetActive(false);
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("BuyButtonJump").gameObject.SetActive(false);
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("BuyButtonMagnet").gameObject.SetActive(false);
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("BuyButtonBonus").gameObject.SetActive(false);
        sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("BuyButtonMaxLives").gameObject.SetActive(false);
    }

    public void ItemClick() {
        // A click for an ID with no entry in Skills does nothing.
        sk.mimevia.rywo.player.SkillData skill = SkillDataHandler.Skills.Find(x => x.Id == this.ShopItemId);

        if (skill != null) {
            sk.mimevia.rywo.GameController.controller.ItemClicked = this.ShopItemId;

            int level = -1;

            sk.mimevia.rywo.GameController.controller.GetDialogSkill().SetActive(true);
            sk.mimevia.rywo.GameController.controller.GetDialogSkill().GetComponent<sk.mimevia.rywo.menu.MenuHandler>().IsOpen = true;
            sk.mimevia.rywo.GameController.controller.GetBlur().GetComponent<sk.mimevia.rywo.menu.MenuHandler>().IsOpen = true;

            HideFields();

            // The level used here is the next one to buy: the purchased level plus one.
            if (this.ShopItemId == (int)SkillDataHandler.SKILLS.JUMP) {
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdateJump").gameObject.SetActive(true);
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("BuyButtonJump").gameObject.SetActive(true);
                level = sk.mimevia.rywo.GameController.controller.PlayerData.PurchasedJumpLevel + 1;
            }

            if (this.ShopItemId == (int)SkillDataHandler.SKILLS.MAGNET) {
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdateMagnet").gameObject.SetActive(true);
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("BuyButtonMagnet").gameObject.SetActive(true);
                level = sk.mimevia.rywo.GameController.controller.PlayerData.PurchasedMagnetLevel + 1;
            }

            if (this.ShopItemId == (int)SkillDataHandler.SKILLS.BONUS) {
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdateBonus").gameObject.SetActive(true);
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("BuyButtonBonus").gameObject.SetActive(true);
                level = sk.mimevia.rywo.GameController.controller.PlayerData.PurchasedBonusLevel + 1;
            }

            if (this.ShopItemId == (int)SkillDataHandler.SKILLS.LIVES) {
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdateLives").gameObject.SetActive(true);
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("BuyButtonMaxLives").gameObject.SetActive(true);
                level = sk.mimevia.rywo.GameController.controller.PlayerData.PurchasedMaxLivesLevel + 1;
            }

            // A next level equal to the number of prices means every level is bought, so only the
            // max text is left showing. For example, with 5 prices, purchased level 3 gives level
            // 4 and shows Prices[4], while purchased level 4 gives 5, the max case.
            if (level == skill.Prices.Length) {
                HideFields();
                sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("Text_SkillUpdate_Max").gameObject.SetActive(true);
            }

            GameObject tag = sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("PriceTag").gameObject;
            TextMeshProUGUI tagText = sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("PriceTag").transform.Find("PriceText").GetComponent<TextMeshProUGUI>();
            GameObject cancel = sk.mimevia.rywo.GameController.controller.GetDialogSkill().transform.Find("CancelButton").gameObject;

            // The price tag shows only while the next level is a valid index into Prices;
            // otherwise it is hidden and its text cleared.
            if (level < skill.Prices.Length) {
                tag.gameObject.SetActive(true);
                tagText.text = skill.Prices[level].ToString();
            } else {
                tag.gameObject.SetActive(false);
                tagText.text = string.Empty;
            }

            sk.mimevia.rywo.GameController.controller.GetBlur().GetComponent<sk.mimevia.rywo.menu.MenuHandler>().IsOpen = true;
        }

    }
}
