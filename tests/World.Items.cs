using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The item parts of the in-game scene: the item sheet, the inventory grid of item slots, the shop's item rarity weights,
// the item cards' buy buttons, the purchase dialog's confirm button and the curse cards' buttons, as the inspector joins
// them.
public static partial class World
{
    public static Button BuyConfirm;

    // Replaces the item sheet (each row: name, rarity, situation); call after Build, before Start.
    public static void ItemSheet(params (string name, string rare, string situation)[] rows)
    {
        Items.ItemData.Sheet1 = rows.Select(r => new ItemData.Row { Name = r.name, Ex = r.name + "_ex", Rare = r.rare, situation = r.situation }).ToList();
        Items.items = rows.Select(r => new item { icon = new Sprite { name = r.name } }).ToList();
    }

    // An item as the sheet holds it, for a hero to be given.
    public static item Item(string name, situation st, ItemRare rare = ItemRare.Normal) =>
        new item { Name = name, Ex = name + "_ex", situation = st, Rare = rare, icon = new Sprite { name = name } };

    // The inventory grid (slots with icon and rarity frame), the shop's item weights (Normal, Rare, Unique, Legendary),
    // the item cards' and curse cards' buttons.
    public static void ItemParts(int slots = 12, float normal = 1, float rare = 0, float unique = 0, float legendary = 0)
    {
        for (int i = Items.ItemContent.childCount; i < slots; i++)
        {
            var slot = Obj("ItemSlot" + i, Items.ItemContent).AddComponent<itemUI>();
            slot.icon = Obj("icon", slot.transform).AddComponent<Image>();
            slot.backrare = Obj("back", slot.transform).AddComponent<Image>();
        }
        Store.itemsrare = new[] { normal, rare, unique, legendary }.Select((w, i) =>
            new storemanager.itemWeightedrare { rare = (ItemRare)i, weight = w }).ToList();
        foreach (ArtifactUI card in Store.artifactUIs) card.GetComponent<Button>().onClick.AddListener(Store.itembuy);
        BuyConfirm = StoreConfirm();
        if (Store.item_lockuiimg.GetComponentInParent<AnyKeyThisSelect>() == null)
        {
            Store.item_lockuiimg.transform.SetParent(Obj("ItemLock", Store.transform).transform, false);
            Store.item_lockuiimg.transform.parent.gameObject.AddComponent<Button>();
            Store.item_lockuiimg.transform.parent.gameObject.AddComponent<AnyKeyThisSelect>();
        }
        // A curse card is picked by clicking it; its cover's first child fades on hover; the last card's rewards open
        // their tooltip to the left.
        foreach (RiskUI card in Store.Riskuis)
        {
            card.GetComponent<Button>().onClick.RemoveListener(card.SelectRiskUI);   // World.Waves may have joined it
            card.GetComponent<Button>().onClick.AddListener(card.SelectRiskUI);
            Children(card.Selectui, 1);
        }
        foreach (ArtifactUI_Risk reward in Store.Riskuis[Store.Riskuis.Length - 1].artifactUI_Risks) reward.right = true;
        if (Game.NextWavebtn.GetComponent<AnyKeyThisSelect>() == null) Game.NextWavebtn.gameObject.AddComponent<AnyKeyThisSelect>();
    }
}
