// When an item fires, read from the item sheet
public enum situation
{
    None,
    attack,
    Skill,
    Bounce,
    Buy_Unit,
    Castle_Hit,
    Dash,
    enemy_death,
    enemy_spawn,
    Player_Attack,
    Player_Hit,
    Synergy,
    Unit_Attack,
    WaveStart
}
