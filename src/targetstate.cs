// What a monster goes for, read from the mob sheet
public enum targetstate
{
    유닛,
    플레이어,
    문
}
