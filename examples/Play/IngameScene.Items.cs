using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The item parts of the in-game scene: the inventory grid of item slots, the shop's item rarity weights, the item cards'
// buy buttons, the purchase dialog's confirm button and the curse cards' buttons, as the inspector joins them.
public static partial class IngameScene
{
    public static Button BuyConfirm;

    // The inventory grid (slots with icon and rarity frame), the shop's item weights (Normal, Rare, Unique, Legendary),
    // the item cards' and curse cards' buttons.
    public static void ItemParts()
    {
        for (int i = 0; i < 12; i++)
        {
            var slot = Obj("ItemSlot" + i, Items.ItemContent).AddComponent<itemUI>();
            slot.icon = Obj("icon", slot.transform).AddComponent<Image>();
            slot.backrare = Obj("back", slot.transform).AddComponent<Image>();
        }
        ItemWeights(60, 25, 10, 5);
        foreach (ArtifactUI card in Store.artifactUIs) card.GetComponent<Button>().onClick.AddListener(Store.itembuy);
        BuyConfirm = StoreConfirm();
        Store.item_lockuiimg.transform.SetParent(Obj("ItemLock", Store.transform).transform, false);
        Store.item_lockuiimg.transform.parent.gameObject.AddComponent<Button>().onClick.AddListener(Store.Itemlockui);
        Store.item_lockuiimg.transform.parent.gameObject.AddComponent<AnyKeyThisSelect>();
        // A curse card is picked by clicking it; its cover's first child fades on hover; the last card's rewards open
        // their tooltip to the left.
        foreach (RiskUI card in Store.Riskuis)
        {
            card.GetComponent<Button>().onClick.AddListener(card.SelectRiskUI);
            Children(card.Selectui, 1);
        }
        foreach (ArtifactUI_Risk reward in Store.Riskuis[Store.Riskuis.Length - 1].artifactUI_Risks) reward.right = true;
    }

    // The shop's item rarity weights (Normal, Rare, Unique, Legendary).
    public static void ItemWeights(params float[] weights) =>
        Store.itemsrare = weights.Select((w, i) => new storemanager.itemWeightedrare { rare = (ItemRare)i, weight = w }).ToList();
}
