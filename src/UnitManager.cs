/*
 * Builds the unit roster from the table rows in unitdata.Sheet1 and sorts each unit into one team
 * list and one job list. Start calls resetdata, which clears the sixteen grouping lists, then
 * writes every row's stats into the matching entry of Unitystate and adds that entry to its team
 * and job lists. A static Instance gives other code access, and Awake keeps the first manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitManager : MonoBehaviour
{
    /// <summary>
    /// Source table; resetdata reads one row per unit from its Sheet1 list.
    /// </summary>
    public Unitdata unitdata;
    /// <summary>
    /// Must hold at least as many entries as unitdata.Sheet1 has rows, because row i is written
    /// into entry i. It is filled in place and never cleared by resetdata.
    /// </summary>
    public List<Unitstate> Unitystate;
    public List<Unitstate> The_afterlife;
    public List<Unitstate> Dungeon;
    public List<Unitstate> Fantasy;
    public List<Unitstate> Otherworld;
    public List<Unitstate> Performer;
    public List<Unitstate> Trap;
    public List<Unitstate> Wilderness;
    public List<Unitstate> Knight;
    public List<Unitstate> Anomalous_phenomenon;

    public List<Unitstate> Curse;
    public List<Unitstate> Merchant;
    public List<Unitstate> Crusher;
    public List<Unitstate> Mechanic;
    public List<Unitstate> Warrior;
    public List<Unitstate> Speedster;
    public List<Unitstate> Transcendence;

    // 싱글톤 인스턴스
    public static UnitManager Instance { get; private set; }
    private void Awake()
    {
        // 싱글톤 패턴: 중복 파괴 방지
        if (Instance != null && Instance != this)
        {
            // A second manager destroys its own GameObject and returns before touching Instance,
            // so the first one stays registered.
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }
    public void resetdata()
    {
        // 모든 리스트 초기화
        The_afterlife.Clear();
        Dungeon.Clear();
        Fantasy.Clear();
        Otherworld.Clear();
        Performer.Clear();
        Trap.Clear();
        Wilderness.Clear();
        Knight.Clear();
        Anomalous_phenomenon.Clear();
        Curse.Clear();
        Merchant.Clear();
        Crusher.Clear();
        Mechanic.Clear();
        Warrior.Clear();
        Speedster.Clear();
        Transcendence.Clear();

        // With three rows, i runs 0, 1, 2 and fills Unitystate[0] through Unitystate[2]. A shorter
        // Unitystate throws when i reaches its count.
        for (int i = 0; i < unitdata.Sheet1.Count; i++)
        {
            Unitstate ustate = Unitystate[i];
            ustate.name = unitdata.Sheet1[i].name;
            ustate.ex = unitdata.Sheet1[i].ex;
            ustate.attackpower = unitdata.Sheet1[i].attackpower;
            ustate.attackspeed = unitdata.Sheet1[i].attackspeed;
            ustate.mana = unitdata.Sheet1[i].mana;
            ustate.criper = unitdata.Sheet1[i].criper;
            ustate.cridamage = unitdata.Sheet1[i].cridamage;
            ustate.dis = unitdata.Sheet1[i].dis;
            ustate.PassiveName = unitdata.Sheet1[i].PassiveName;
            ustate.PassiveEx = unitdata.Sheet1[i].PassiveEx;
            ustate.ActiveName = unitdata.Sheet1[i].ActiveName;
            ustate.ActiveEx_2 = unitdata.Sheet1[i].ActiveEx_2;
            ustate.ActiveEx_3 = unitdata.Sheet1[i].ActiveEx_3;
            ustate.ActiveEx = unitdata.Sheet1[i].ActiveEx;
            // The Rare text must match a rare member name exactly, or Enum.Parse throws and the
            // remaining rows are left unprocessed.
            ustate.rare = (rare)System.Enum.Parse(typeof(rare), unitdata.Sheet1[i].Rare);

            // 팀과 진영 정보 할당
            ustate.team = unitdata.Sheet1[i].team;
            ustate.Job = unitdata.Sheet1[i].Job;

            // 팀 리스트에 유닛 추가
            switch (ustate.team)
            {
                // A team value without a case here adds the unit to no team list.
                case team.저승:
                    The_afterlife.Add(ustate);
                    break;
                case team.던전:
                    Dungeon.Add(ustate);
                    break;
                case team.판타지:
                    Fantasy.Add(ustate);
                    break;
                case team.이계인:
                    Otherworld.Add(ustate);
                    break;
                case team.연주자:
                    Performer.Add(ustate);
                    break;
                case team.함정:
                    Trap.Add(ustate);
                    break;
                case team.황야:
                    Wilderness.Add(ustate);
                    break;
                case team.기사:
                    Knight.Add(ustate);
                    break;
                case team.이상현상:
                    Anomalous_phenomenon.Add(ustate);
                    break;
            }
            // A row whose Job has no case here still fills Unitystate but joins no job list. For
            // example, team.던전 with Job.전사 lands in Dungeon and Warrior.
            switch (ustate.Job)
            {
                case Job.저주:
                    Curse.Add(ustate);
                    break;
                case Job.상인:
                    Merchant.Add(ustate);
                    break;
                case Job.분쇄자:
                    Crusher.Add(ustate);
                    break;
                case Job.정비사:
                    Mechanic.Add(ustate);
                    break;
                case Job.전사:
                    Warrior.Add(ustate);
                    break;
                case Job.속도광:
                    Speedster.Add(ustate);
                    break;
                case Job.초월자:
                    Transcendence.Add(ustate);
                    break;
            }
        }
    }
    private void Start()
    {
        // Runs after Awake, so Instance is already set when the lists are built.
        resetdata();
    }
}
