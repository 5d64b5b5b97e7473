// Item rarity, read from the item sheet
public enum ItemRare
{
    Normal,
    Rare,
    Unique,
    Legendary
}
