using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The item parts of the in-game scene: the inventory grid of item slots, the shop's item rarity weights, the item cards'
// buy buttons, the purchase dialog's confirm button, the curse cards' buttons and the prefabs the item effects and
// curses spawn, as the inspector joins them.
public static partial class IngameScene
{
    public static Button BuyConfirm;

    // The inventory grid (a slot a row of the sheet, with icon and rarity frame), the shop's item weights (Normal, Rare,
    // Unique, Legendary), the item cards' and curse cards' buttons.
    public static void ItemParts()
    {
        for (int i = 0; i < ItemRows.Length; i++)
        {
            var slot = Obj("ItemSlot" + i, Items.ItemContent).AddComponent<itemUI>();
            slot.icon = Obj("icon", slot.transform).AddComponent<Image>();
            slot.backrare = Obj("back", slot.transform).AddComponent<Image>();
        }
        ItemWeights(60, 25, 10, 5);
        foreach (ArtifactUI card in Store.artifactUIs) card.GetComponent<Button>().onClick.AddListener(Store.itembuy);
        BuyConfirm = UnitCardConfirm;   // the one purchase dialog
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
        ItemPrefabs();
    }

    // The prefabs the item effects spawn (ItemManager's, and the hero's and GameManager's that an item or curse spawns).
    static void ItemPrefabs()
    {
        // The runes' skills: flying shots (the curse's homes in and ends on a hit), blasts around the hero and his
        // warriors, a mana spring for units, a stunning zone and an aura that follows the hero.
        Items.curse_skill = Flying("curse_skill", 5);
        Items.curse_skill.AddComponent<Player_Addfoce_Homing>();
        Items.store_skill = Flying("store_skill");
        Items.bunse_skill = Blast("bunse_skill", 6, 0.3f);
        Items.warrior_skill = Blast("warrior_skill", 4, 0.3f);
        Items.fant_Skill = Timed(Shot<fant_skill>("fant_Skill", false, 8), 5);
        Items.twoworld_skill = Timed(Shot<this_pipe_wrench>("twoworld_skill", false, 8), 0.3f);
        Items.trap_skill = Flying("trap_skill", 5);
        Items.twoup_skill = Blast("twoup_skill", 4, 5);
        Items.twoup_skill.AddComponent<follow>().attack_Enemies = new attack_enemy[0];   // the rune sets its damage once
        Items.samaskill_pre = Flying("samaskill_pre");

        // The fire balls: an aura on the hero that burns what stays in it, its damage a share of his attack (follow).
        Items.fire_item = Aura("fire_item");
        Items.bluefire_item = Aura("bluefire_item");
        // The swing's sword (flying), the arrow that lands ahead, the shock wave (its first child the hitbox), the
        // units' blasts and the arrow that homes in on a boss.
        Items.sword_item = Flying("sword_item", 1);
        Items.arrow_item = Blast("arrow_item", 2, 0.2f);
        Items.splash_item = Timed(Engine.NewPrefab("splash_item"), 0.5f);
        Hitbox(Part("wave", Items.splash_item).AddComponent<attack_enemy>().gameObject, new Vector3(0, 0, 2), new Vector3(6, 2, 4));
        Items.unitboom = Blast("unitboom", 4, 0.2f);
        Items.Last_Arrow = Engine.NewPrefab("Last_Arrow").AddComponent<Homing>().gameObject;
        // The laser: a beam over the whole field, off until it fires.
        Items.laser_item.AddComponent<attack_enemy>();
        Hitbox(Items.laser_item, Vector3.zero, new Vector3(60, 4, 100));
        // The pets: the wizard and the druid shoot from afar, the warrior slashes up close.
        Items.wizard = Pet("wizard", Timed(Shot<attack_enemy>("wizardshot"), 2), 8);
        Items.warrior = Pet("warrior", Timed(Shot<attack_enemy>("warriorslash", true, 2), 0.2f), 3);
        Items.druid = Pet("druid", Timed(Shot<attack_enemy>("druidshot"), 2), 6);
        // The summoned ghoul: a mob that dies into the corpse blast, outside the wave's count.
        monster ghoul = Mob<monster>("ghoul");
        ghoul.ghoul = true;
        Items.ghoul = ghoul.gameObject;

        // The hero's charged wave and meteor; the corpse blast; the curses' gravity field (it slows the hero inside)
        // and the smoke on a mob.
        Hero.wavepre = Blast("wavepre", 4, 0.2f);
        Hero.meteor_pre = Blast("meteor_pre", 8, 0.2f);
        Game.deathBoompre = Blast("deathBoompre");
        Game.gravit_C_pre = Timed(Shot<curseP>("gravit_C_pre", false, 4), 5);
        Game.fog_C_pre = Engine.NewPrefab("fog_C_pre");
    }

    // A flying shot (a body, an attack_enemy trigger) that ends after `life` seconds.
    static GameObject Flying(string name, float life = 3) => Timed(Shot<attack_enemy>(name), life);

    // A child object of a prefab (or object).
    static GameObject Part(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // An aura that follows its target (follow), burning what stays in it once a second at a share of the hero's attack.
    static GameObject Aura(string name)
    {
        GameObject go = Shot<attack_enemy>(name, false, 3);
        go.GetComponent<attack_enemy>().staydamage = true;
        go.AddComponent<follow>().attack_Enemies = new[] { go.GetComponent<attack_enemy>() };
        return go;
    }

    // A pet: a body, its model first (an Animator) and this_Pet, which follows the hero and fires `shot` at a mob within `dis`.
    static GameObject Pet(string name, GameObject shot, float dis)
    {
        GameObject go = Engine.NewPrefab(name);
        go.AddComponent<Rigidbody>();
        Part("model", go).AddComponent<Animator>();
        this_Pet pet = go.AddComponent<this_Pet>();
        (pet.attackpre, pet.dis, pet.attackspeedMax) = (shot, dis, 1);
        return go;
    }

    // The shop's item rarity weights (Normal, Rare, Unique, Legendary).
    public static void ItemWeights(params float[] weights) =>
        Store.itemsrare = weights.Select((w, i) => new storemanager.itemWeightedrare { rare = (ItemRare)i, weight = w }).ToList();
}
