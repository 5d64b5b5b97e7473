// Unit rarity, read from the unit sheet's Rare text; lowest first
public enum rare
{
    일반,
    희귀,
    전설,
    보스
}
