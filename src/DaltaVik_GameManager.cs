/*
 * Runs one play session as a scene singleton: it picks the stage map, loads per-wave monster
 * counts and monster stats from data sheets, spawns each wave, and switches between combat,
 * cutscenes and the store. A stage has wave_count 0 to 3 as normal waves and 4 as the boss wave.
 * The flow is wavecheck, then WaveStart, waverealstart and the Wave coroutine, which spawns
 * monsters through mobSpawn. Update waits for the field to empty and calls storeOn, which pays
 * rewards and opens the store after a delay. SynergyCheck compares the placed units with
 * UnitManager's lists per Job and team, and its results drive the synergy panels and the per-frame
 * cooldowns in Update. The shared state is wave_count, stageCount, wavestart, cutstart, Gold, Jam
 * and Time.timeScale, which many methods pause and resume.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DamageNumbersPro;
using Febucci.UI;
using TMPro;
using UnityEngine.Localization.Settings;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Unity.Cinemachine;
using DG.Tweening;
using MoreMountains.Feedbacks;



/// <summary>
/// Inspector-serializable pairing of a Job value with whether that job's synergy is complete. Start
/// appends one entry per Job value, and SynergyCheck rewrites check each time it runs.
/// </summary>
[System.Serializable]
public class synergyJob //클래스
{
    public Job job;
    /// <summary>
    /// True only when every unit in the matching UnitManager list is currently placed; Update
    /// advances this job's cooldown only while it is true.
    /// </summary>
    public bool check;

}

/// <summary>
/// Team counterpart of synergyJob. Start appends one entry per team value, and SynergyCheck and
/// Update read it the same way.
/// </summary>
[System.Serializable]
public class synergyteam     //클래스
{
    public team team;
    /// <summary>
    /// Written only by SynergyCheck; while true, Update advances this team's synergy cooldown every
    /// frame.
    /// </summary>
    public bool check;

}

/// <summary>
/// Scene-wide controller reached through Instance. Most public fields are inspector-assigned UI
/// objects, prefabs and flags that other components read or toggle.
/// </summary>
public class GameManager : MonoBehaviour
{

    /// <summary>
    /// When false, Update reapplies the custom cursor texture every frame, so other code that
    /// changes the cursor is overridden on the next frame.
    /// </summary>
    public bool notcursor;
    public GameObject GameoverUI_event;
    /// <summary>
    /// Stopped when an event-mode run clears its boss, in bossCutdeathEnd and testvoid.
    /// </summary>
    public UnscaledTimer timer;
    public GameObject bossrushclearui;
    /// <summary>
    /// Copied from StartManager.selectweapon in Awake. It makes the run start at the boss wave with
    /// 30000 gold and 10 jam, and it fixes boss hp at 80000 in mobSpawn.
    /// </summary>
    public bool bossrush;
    public GameObject bossrushclearui_event;
    public GameObject bossrushclearui_Button;
    public Texture2D cursorTexture;
    /// <summary>
    /// When set, Awake resets the tutorial preference, and bossCutdeathEnd shows displayui instead
    /// of the store once stageCount passes 3.
    /// </summary>
    public bool display;

    /// <summary>
    /// Applies the cursor every time the manager is enabled; Confined keeps the pointer inside the
    /// game window while it stays visible.
    /// </summary>
    void OnEnable()
    {
        // 커서 모양을 설정 (아이콘, 핫스팟 위치, 커서 모드)
        Cursor.SetCursor(cursorTexture, new Vector2(10, 10) /*핫스팟 */ , CursorMode.ForceSoftware);
        // 커서를 락을 풀어주고, 커서를 화면에 보이게 설정
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = true;
    }





    /// <summary>
    /// Wave index within the current stage: 0 to 3 are normal waves and 4 is the boss wave. Wave
    /// increments it after a normal wave and resets it to 0, advancing stageCount, after a boss.
    /// </summary>
    public int wave_count;
    //웨이브 카운트
    public int stageCount;
    //스테이지
    public List<GameObject>Maps;
    /// <summary>
    /// Start appends one entry per team enum value in enum order, so entries set in the inspector
    /// would stay in front of them.
    /// </summary>
    public List<synergyteam> synergyteams = new List<synergyteam>();
    public List<synergyJob> synergyJobs = new List<synergyJob>();
    /// <summary>
    /// Shows the accumulated plusPoint when storeOn runs after a boss kill.
    /// </summary>
    public TextMeshProUGUI clear_uitext;
    public GameObject Clear_state;
    public GameObject ingameui;
    public Sprite rareicon_N;
    public Sprite rareicon_R;
    public Sprite rareicon_U;
    public Sprite rareicon_L;
    public Sprite rareicon_B;
    /// <summary>
    /// Grows by 2 for each boss kill handled in storeOn.
    /// </summary>
    public int plusPoint;
    public List<Conqueror> conquerors;
    public List<SkullDragon> skullDragons;
    public List<ShadowDragon> shadowDragons;


    /// <summary>
    /// Per-synergy cooldown panels. SynergyCheck hides all of them and shows only those whose
    /// synergy is complete; Update fills their cooldown image and marks them ready.
    /// </summary>
    public GameObject Curse_S_ui;
    public GameObject Merchant_S_ui;
    public GameObject Pulverizer_S_ui;
    public GameObject Maintenance_S_ui;
    public GameObject Warrior_S_ui;
    public GameObject Speed_S_ui;
    public GameObject Transcendence_S_ui;
    public GameObject Netherworld_S_ui;
    public GameObject Dungeon_S_ui;
    public GameObject Fantasy_S_ui;
    public GameObject Otherworld_S_ui;
    public GameObject Performance_S_ui;
    public GameObject Trap_S_ui;
    public GameObject Wilderness_S_ui;
    public GameObject Knight_S_ui;
    public GameObject AnomalousPhenomenon_S_ui;

    public GameObject Curse_S_Eff_B;
    public GameObject Merchant_S_Eff_B;
    public GameObject Pulverizer_S_Eff_B;
    public GameObject Maintenance_S_Eff_B;
    public GameObject Warrior_S_Eff_B;
    public GameObject Speed_S_Eff_B;
    public GameObject Transcendence_S_Eff_B;
    public GameObject Netherworld_S_Eff_B;
    public GameObject Dungeon_S_Eff_B;
    public GameObject Fantasy_S_Eff_B;
    public GameObject Otherworld_S_Eff_B;
    public GameObject Performance_S_Eff_B;
    public GameObject Trap_S_Eff_B;
    public GameObject Wilderness_S_Eff_B;
    public GameObject Knight_S_Eff_B;
    public GameObject AnomalousPhenomenon_S_Eff_B;

    /// <summary>
    /// Effect objects that Update activates once, the first frame a complete synergy's accumulated
    /// time reaches its MaxTime.
    /// </summary>
    public GameObject Curse_S_Eff;
    public GameObject Merchant_S_Eff;
    public GameObject Pulverizer_S_Eff;
    public GameObject Maintenance_S_Eff;
    public GameObject Warrior_S_Eff;
    public GameObject Speed_S_Eff;
    public GameObject Transcendence_S_Eff;
    public GameObject Netherworld_S_Eff;
    public GameObject Dungeon_S_Eff;
    public GameObject Fantasy_S_Eff;
    public GameObject Otherworld_S_Eff;
    public GameObject Performance_S_Eff;
    public GameObject Trap_S_Eff;
    public GameObject Wilderness_S_Eff;
    public GameObject Knight_S_Eff;
    public GameObject AnomalousPhenomenon_S_Eff;

    /// <summary>
    /// Latches for the effects above: once a flag is true, Update no longer reactivates that
    /// effect. This file only ever sets them to true.
    /// </summary>
    [HideInInspector]
    public bool Curse_S_EffCheck;
    [HideInInspector]
    public bool Merchant_S_EffCheck;
    [HideInInspector]
    public bool Pulverizer_S_EffCheck;
    [HideInInspector]
    public bool Maintenance_S_EffCheck;
    [HideInInspector]
    public bool Warrior_S_EffCheck;
    [HideInInspector]
    public bool Speed_S_EffCheck;
    [HideInInspector]
    public bool Transcendence_S_EffCheck;
    [HideInInspector]
    public bool Netherworld_S_EffCheck;
    [HideInInspector]
    public bool Dungeon_S_EffCheck;
    [HideInInspector]
    public bool Fantasy_S_EffCheck;
    [HideInInspector]
    public bool Otherworld_S_EffCheck;
    [HideInInspector]
    public bool Performance_S_EffCheck;
    [HideInInspector]
    public bool Trap_S_EffCheck;
    [HideInInspector]
    public bool Wilderness_S_EffCheck;
    [HideInInspector]
    public bool Knight_S_EffCheck;
    [HideInInspector]
    public bool AnomalousPhenomenon_S_EffCheck;







    public GameObject Trap_P_B;
    public GameObject Wilderness_P_B;
    public GameObject Knight_P;
    public GameObject AnomalousPhenomenon_P;

    public plusstate TrapState;
    public GameObject Otherworld_P;
    public GameObject Otherworld_P_B;

    public GameObject manapluseff;
    public GameObject Curse_bounce_obj;
    /// <summary>
    /// Adds a fraction of the unit's maximum mana and spawns a burst scaled by that fraction. For
    /// example, with Now_state.mana 100 and mana 0.2, the unit gains 20 and the effect is drawn at
    /// 1.2 times its prefab scale.
    /// </summary>
    public void ManaPlus(Unit Unit, float mana)
    {
        Unit.mana += Unit.Now_state.mana * mana;
        // Units without a mana bar still gain mana; only the bar refresh is skipped.
        if (Unit.manabar != null)
        {
            // The bar fill is current over maximum, so it reads 1 at full mana.
            Unit.manabar.fillAmount = Unit.mana / Unit.Now_state.mana;
        }

        var eff = Instantiate(manapluseff, Unit.transform.position, Quaternion.identity);
        eff.transform.localScale *= 1 + mana;
    }

    /// <summary>
    /// Slows a monster only while the NewItem_Curse flag is set. The buff halves speed through a
    /// speed value of 0.5, runs 5 seconds, and carries the buff name "Curse_newitem". The target
    /// must have a monster component.
    /// </summary>
    public void slow(GameObject target)
    {

        if (NewItem_Curse)
        {
            // The xstate buff starts with bufftime 0 and expires at bufftimeMax, and sloweff is
            // passed as its visual.
            Xstate xstate = new Xstate();
            xstate.state = new state();
            xstate.state.speed = 0.5f;
            xstate.buffname = "Curse_newitem";
            xstate.bufftime = 0;
            xstate.bufftimeMax = 5f;
            xstate.buffeff = sloweff;
            target.GetComponent<monster>().buff(null, xstate);
        }
    }

    /// <summary>
    /// When NewItem_Pulverizer is set, deals 1% of the target's current Now_state.hp as extra
    /// damage, and 0 to bosses. For example, a 2000 hp monster takes 20; crash is passed straight
    /// through to damage_Calculate.
    /// </summary>
    public void Pulverizer(GameObject target, bool crash)
    {
        if (NewItem_Pulverizer)
        {
            target.GetComponent<monster>().damage_Calculate(null, target.GetComponent<monster>().boss == true ? 0 : target.GetComponent<monster>().Now_state.hp * 0.01f, false, false, crash);
        }
    }


    public GameObject crushereff;


    public GameObject Crusher_B;
    public GameObject Maintenance_P;
    public GameObject Maintenance_P_B;
    public GameObject warrior_P_B;
    public GameObject Speed_P_B;
    public GameObject Transcendent_P;
    public GameObject Transcendent_P_B;

    public GameObject Tuto_boss;
    public GameObject unitboradTu;



    /// <summary>
    /// Assigned by the first GameManager to reach Awake; any later copy destroys its own
    /// GameObject.
    /// </summary>
    public static GameManager Instance { get; private set; }

    public GameObject bounceobjHit;
    public GameObject bounceobjHit_two;
    
    //웨이브 패턴
    public WaveData waveDate;
    //볼륨조정
    public UnityEngine.Rendering.PostProcessing.PostProcessVolume volume1;
    public stateOn stateon;

    //리스크
    public TextMeshProUGUI riskexName;
    public TextMeshProUGUI riskexEx;
    public Image riskimg;
    public GameObject sloweff;
    public GameObject dietrail;
    public GameObject shildeff;

    /// <summary>
    /// Each of these that is still active when storeOn runs pays 100 gold. wavecheck reactivates
    /// all of them at the start of each stage.
    /// </summary>
    public GameObject[] jandi;
    /// <summary>
    /// Reset to full in waverealstart whenever the wall building exists.
    /// </summary>
    public Image Wallhpbar;
    public GameObject riskui;
    public GameObject stagecheckui;
    public Sprite unitback_N;
    public Sprite unitback_R;
    public Sprite unitback_L;
    public Sprite unitback_U;

    //건물
    public BuildingManager buildingGet;
    public bool Tower_G;
    public bool Tower_Same;
    public GameObject Towerpre;
    public GameObject Towerbreak;
    public bool light_warrior_alter;
    public bool secretly_alterOn;
    public bool secretly_alterOn_two;
    public bool secretly_alterOn_three;
    public GameObject Alterbreak;
    public GameObject wallbreak;
    public GameObject Wall_G_one_unitui;
    public GameObject Wall_G_two_unitui;
    public GameObject Wall_G_three_unitui;
    public GameObject Wall_B;
    public GameObject Alter_B;
    public GameObject Top_B;
    public List<GameObject> pets;
    /// <summary>
    /// When set, waverealstart pays 1% of current gold at each wave start, capped at 500.
    /// </summary>
    public bool wall_gold_threeOn;


    /// <summary>
    /// Setup order matters. StartManager data comes first because bossrush and stageCount decide
    /// the map, the starting wave and the currency below, and the singleton check only runs after
    /// these assignments.
    /// </summary>
    void Awake()
    {
        //스타트매니저가 존재하면 데이터 가져옴
        if (StartManager.Instance != null)
        {
            // The run's boss-rush flag is taken from StartManager's selectweapon field.
            bossrush = StartManager.Instance.selectweapon;
            stageCount = StartManager.Instance.stage;
        }

      


        // Boss rush skips the four normal waves, so the first wavecheck takes the boss branch.
        if (bossrush)
        {
            wave_count = 4;
        }

        //맵 설정
        for (int i = 0; i < Maps.Count; i++) 
        {
            // All maps are turned off before one is turned on, so exactly one map is active
            // afterwards. stageCount must be below Maps.Count.
            Maps[i].SetActive(false);
        }

        Maps[stageCount].SetActive(true);
        // Cleared before refilling so that the list index stays aligned with the sheet rows.
        wavemobcountmax.Clear();

        // Display builds reset the tutorial preference to 0, then set it to 1 when StartManager
        // reports a previous game over. StartManager.Instance is read here without a null check.
        if (display)
        {
            
            PlayerPrefs.SetInt("Tutorial", 0);
            if (StartManager.Instance.gameovercheck)
            {
                PlayerPrefs.SetInt("Tutorial", 1);
            }
        }

       
        // One entry per sheet row, in order. Wave reads entry 5 * stageCount + wave_count, so the
        // sheet needs five rows per stage; stage 2, wave 3 reads row 13.
        foreach (var item in waveDate.Sheet1)
        {

            wavemobcountmax.Add(item.WaveCount);
         
        }

        // Cooldown lengths in seconds that Update compares with the matching _Time accumulators.
        // Merchant and Pulverizer are 0, so their effects fire on the first frame their synergy is
        // complete.
        Curse_MaxTime = 10;
        Merchant_MaxTime = 0;
        Pulverizer_MaxTime = 0;
        Maintenance_MaxTime = 2f;
        Warrior_MaxTime = 2;
        Speed_MaxTime = 3;
        Transcendence_MaxTime = 8;
        Netherworld_MaxTime = 5;
        Dungeon_MaxTime = 5;
        Fantasy_MaxTime = 5;
        Otherworld_MaxTime = 3;
        Performance_MaxTime = 3;
        Trap_MaxTime = 5;
        Wilderness_MaxTime = 10;
        Knight_MaxTime = 10;
        AnomalousPhenomenon_MaxTime = 2;



        // Boss-rush starting currency; Start pushes these values into the gold and jam texts.
        if (bossrush) 
        {
            Gold = 30000;
            Jam = 10;

        }


            // A second manager removes its whole GameObject and returns before AllButton, so
            // Instance keeps pointing at the first one.
            if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        AllButton();

    }




    /// <summary>
    /// Gives every Button a light green selected color except the one named "Castleheal".
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, so buttons in hidden panels
    /// get the color too.
    /// </summary>
    void AllButton() 
    {
        //버튼 선택시 초록으로 변하게

        Button[] allbutton = Resources.FindObjectsOfTypeAll<Button>();


        foreach (Button button in allbutton)
        {
            if (button.name != "Castleheal") 
            {
                // Button.colors is a ColorBlock struct, so it is copied, edited, and assigned
                // back; editing the property's field in place would not reach the button.
                var bl  = button.colors;
                bl.selectedColor = new Color(0.6f, 1f, 0.6f, 1f);
                button.colors = bl;

            }
        }

    }


    /// <summary>
    /// Has every placed Unit recompute its stats. It is called after synergies, items or the store
    /// change what feeds into those stats.
    /// </summary>
    public void Allstate()
    {
        foreach (var item in nowunits_Pre)
        {
            item.Statesetting();
        }
    }

    public AudioClip[] monsterDieAU;


    //배치된 유닛 이름에 시너지 유닛이 모두 있는지
    private bool ContainsAllElements(List<Unitstate> list, List<Unitstate> targets)
    {
        // Matching is by name through a set, so duplicate placed units count once. An empty
        // targets list returns true, because All is true for an empty sequence.
        HashSet<string> names = new HashSet<string>(list.Select(u => u.name));
        return targets.All(t => names.Contains(t.name));
    }


    /// <summary>
    /// Rebuilds synergy state in three passes. First it sets check for each team and job and colors
    /// both icon sets, with one color for complete and another for incomplete. Next it hides every
    /// synergy panel and shows those with at least one placed unit of that job or team. Last it
    /// shows the cooldown panel for each complete synergy and moves its panel to the front. Stats
    /// are recalculated at the end so units see the new checks.
    /// </summary>
    public void SynergyCheck() 
    {
        foreach (synergyteam synergy in synergyteams)
        {
            switch (synergy.team)
            {
                #region 저승
                case team.저승:

                    
                    // Each team or job is compared with its own list on UnitManager.Instance,
                    // which must exist when this runs.
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.The_afterlife);
                    
                    // Each synergy icon has a marker at child 0 of child 0 that is shown only
                    // while the synergy is complete; the S_ copy of the icon mirrors the same
                    // state.
                    The_afterlifeUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    The_afterlifeUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_The_afterlifeUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_The_afterlifeUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);
                   

                    break;
                #endregion
                
                #region 던전
                case team.던전:
                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Dungeon);
                    DungeonUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    DungeonUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_DungeonUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                   
                    S_DungeonUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    

                    break;
                #endregion
                
                #region 판타지
                case team.판타지:
                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Fantasy);
                    FantasyUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    FantasyUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_FantasyUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_FantasyUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    

                    break;
                #endregion
                
                #region 이계인
                case team.이계인:

                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Otherworld);

                    OtherworldUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    OtherworldUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_OtherworldUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_OtherworldUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);
                    

                    break;
                #endregion
                
                #region 연주자
                case team.연주자:

                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Performer);
                    PerformerUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    PerformerUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_PerformerUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_PerformerUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);
                        
                    

                    break;
                #endregion
                
                #region 함정
                case team.함정:
                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Trap);
                    TrapUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    TrapUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_TrapUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_TrapUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    

                    break;
                #endregion
                
                #region 기사
                case team.기사:
                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Knight);
                    KnightUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    KnightUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_KnightUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_KnightUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    

                    break;
                #endregion
                
                #region 이상현상
                case team.이상현상:

                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Anomalous_phenomenon);
                    Anomalous_phenomenonUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    Anomalous_phenomenonUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_Anomalous_phenomenonUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_Anomalous_phenomenonUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    

                    break;
                #endregion
                
                #region 황야
                case team.황야:
                   
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Wilderness);
                    WildernessUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    WildernessUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_WildernessUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_WildernessUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    // Complete 황야 restarts the train coroutine, which also resets its wait;
                    // incomplete stops it. StopCoroutine with a string only stops coroutines that
                    // were started with a string, which is why both calls use the name.
                    if (synergy.check)
                    {
                        StopCoroutine("trainCo");
                        StartCoroutine("trainCo");
                    }
                    else
                    {
                        StopCoroutine("trainCo");
                    }

                    break;
                    #endregion
            }
        }
       
        // Jobs are evaluated after teams; nothing in this pass depends on the team results.
        foreach (synergyJob synergy in synergyJobs)
        {
            switch (synergy.job)
            {
                #region 저주
                case Job.저주:

                    

                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Curse);
                    CurseUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    CurseUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_CurseUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_CurseUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);
                    break;
                #endregion
                
                #region 상인
                case Job.상인:
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Merchant);
                    MerchantUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    MerchantUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_MerchantUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_MerchantUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);
                    break;
                #endregion
                
                #region 분쇄자
                case Job.분쇄자:
                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Crusher);
                    CrusherUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    CrusherUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_CrusherUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_CrusherUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    break;
                #endregion
                
                #region 정비사
                case Job.정비사:
                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Mechanic);
                    MechanicUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    MechanicUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_MechanicUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_MechanicUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);
                    break;
                #endregion
                
                #region 전사
                case Job.전사:
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Warrior);
                    WarriorUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    WarriorUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_WarriorUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_WarriorUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);
                    break;
                #endregion
                
                #region 속도광
                case Job.속도광:
                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Speedster);
                    SpeedsterUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    SpeedsterUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_SpeedsterUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_SpeedsterUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    break;
                #endregion
                
                #region 초월자
                case Job.초월자:
                    
                    synergy.check = ContainsAllElements(nowUnits, UnitManager.Instance.Transcendence);
                    TranscendenceUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);


                    TranscendenceUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");
                    S_TranscendenceUI.transform.GetComponent<Image>().color = synergy.check == true ? ColorHex("#DD8E1E") : ColorHex("#6D4711");

                    S_TranscendenceUI.transform.GetChild(0).GetChild(0).gameObject.SetActive(synergy.check);

                    break;
                    #endregion
            }
           
        }
        // Units re-evaluate their own synergy only after every check flag above has been written.
        foreach (Unit item in nowunits_Pre)
        {
            item.synergyCheck();
        }

        // Every panel is hidden first, so a panel ends up visible only if some placed unit has
        // that job or team, even when the synergy is not complete.
        The_afterlifeUI.transform.parent.gameObject.SetActive(false);
        DungeonUI.transform.parent.gameObject.SetActive(false);
        FantasyUI.transform.parent.gameObject.SetActive(false);
        OtherworldUI.transform.parent.gameObject.SetActive(false);
        PerformerUI.transform.parent.gameObject.SetActive(false);
        TrapUI.transform.parent.gameObject.SetActive(false);
        WildernessUI.transform.parent.gameObject.SetActive(false);
        KnightUI.transform.parent.gameObject.SetActive(false);
        Anomalous_phenomenonUI.transform.parent.gameObject.SetActive(false);
        CurseUI.transform.parent.gameObject.SetActive(false);
        MerchantUI.transform.parent.gameObject.SetActive(false);
        CrusherUI.transform.parent.gameObject.SetActive(false);
        MechanicUI.transform.parent.gameObject.SetActive(false);
        WarriorUI.transform.parent.gameObject.SetActive(false);
        SpeedsterUI.transform.parent.gameObject.SetActive(false);
        TranscendenceUI.transform.parent.gameObject.SetActive(false);

        // Jobs and teams without a case here have no panel and are skipped.
        foreach (Unitstate item in nowUnits)
        {
            switch (item.Job)
            {
                case Job.저주:
                    CurseUI.transform.parent.gameObject.SetActive(true);
                    break;
                case Job.상인:
                    MerchantUI.transform.parent.gameObject.SetActive(true);
                    break;
                case Job.분쇄자:
                    CrusherUI.transform.parent.gameObject.SetActive(true);
                    break;
                case Job.정비사:
                    MechanicUI.transform.parent.gameObject.SetActive(true);
                    break;
                case Job.전사:
                    WarriorUI.transform.parent.gameObject.SetActive(true);
                    break;
                case Job.속도광:
                    SpeedsterUI.transform.parent.gameObject.SetActive(true);
                    break;
                case Job.초월자:
                    TranscendenceUI.transform.parent.gameObject.SetActive(true);
                    break;
            }

            switch (item.team)
            {
                #region 저승
                case team.저승:
                    The_afterlifeUI.transform.parent.gameObject.SetActive(true);
                   
                    break;
                #endregion

                #region 던전
                case team.던전:
                    DungeonUI.transform.parent.gameObject.SetActive(true);
                   
                    break;
                #endregion

                #region 판타지
                case team.판타지:
                    FantasyUI.transform.parent.gameObject.SetActive(true);
                   
                    break;
                #endregion

                #region 이계인
                case team.이계인:

                    
                    OtherworldUI.transform.parent.gameObject.SetActive(true);
                   
                    break;
                #endregion

                #region 연주자
                case team.연주자:


                    PerformerUI.transform.parent.gameObject.SetActive(true);
                    
                    break;
                #endregion

                #region 함정
                case team.함정:
                    TrapUI.transform.parent.gameObject.SetActive(true);
                   
                    break;
                #endregion

                #region 기사
                case team.기사:
                    
                    KnightUI.transform.parent.gameObject.SetActive(true);
                    
                    break;
                #endregion

                #region 이상현상
                case team.이상현상:

                    




                    Anomalous_phenomenonUI.transform.parent.gameObject.SetActive(true);
                   
                    break;
                #endregion

                #region 황야
                case team.황야:

                    
                    WildernessUI.transform.parent.gameObject.SetActive(true);
                    
                    break;
                    #endregion
            }
        }
        // The cooldown panels start hidden, and only the complete synergies below turn theirs back
        // on.
        Curse_S_ui.SetActive(false);
        Merchant_S_ui.SetActive(false);
        Pulverizer_S_ui.SetActive(false);
        Maintenance_S_ui.SetActive(false);
        Warrior_S_ui.SetActive(false);
        Speed_S_ui.SetActive(false);
        Transcendence_S_ui.SetActive(false);
        Netherworld_S_ui.SetActive(false);
        Dungeon_S_ui.SetActive(false);
        Fantasy_S_ui.SetActive(false);
        Otherworld_S_ui.SetActive(false);
        Performance_S_ui.SetActive(false);
        Trap_S_ui.SetActive(false);
        Wilderness_S_ui.SetActive(false);
        Knight_S_ui.SetActive(false);
        AnomalousPhenomenon_S_ui.SetActive(false);
        foreach (synergyteam synergy in synergyteams)
        {
            
            switch (synergy.team)
            {
                #region 저승
                case team.저승:
                    if (synergy.check)
                    {
                        // SetSiblingIndex(0) moves a complete panel to the front. Each later
                        // complete synergy pushes the earlier ones back, so the last one processed
                        // ends first, and complete jobs, handled after teams, come ahead of
                        // complete teams.
                        The_afterlifeUI.transform.parent.SetSiblingIndex(0);

                        Netherworld_S_ui.SetActive(true);
                       
                    }
                    break;
                #endregion
                
                #region 던전
                case team.던전:
                    if (synergy.check)
                    {
                        DungeonUI.transform.parent.SetSiblingIndex(0);

                        Dungeon_S_ui.SetActive(true);
                       
                    }
                    break;
                #endregion
                
                #region 판타지
                case team.판타지:
                    if (synergy.check)
                    {
                        FantasyUI.transform.parent.SetSiblingIndex(0);

                        Fantasy_S_ui.SetActive(true);
                     
                    }
                    break;
                #endregion

                #region 이계인
                case team.이계인:
                    if (synergy.check)
                    {
                        OtherworldUI.transform.parent.SetSiblingIndex(0);

                        Otherworld_S_ui.SetActive(true);
                      
                    }
                    break;
                #endregion

                #region 연주자
                case team.연주자:
                    if (synergy.check)
                    {
                        PerformerUI.transform.parent.SetSiblingIndex(0);

                        Performance_S_ui.SetActive(true);
                      
                    }
                    break;
                #endregion

                #region 함정
                case team.함정:
                    if (synergy.check)
                    {
                        TrapUI.transform.parent.SetSiblingIndex(0);

                        Trap_S_ui.SetActive(true);
                      
                    }
                    break;
                #endregion

                #region 기사
                case team.기사:
                    if (synergy.check)
                    {
                        KnightUI.transform.parent.SetSiblingIndex(0);

                        Knight_S_ui.SetActive(true);
                      
                    }
                    break;
                #endregion

                #region 이상현상
                case team.이상현상:
                    if (synergy.check)
                    {
                        Anomalous_phenomenonUI.transform.parent.SetSiblingIndex(0);

                        AnomalousPhenomenon_S_ui.SetActive(true);
                       
                    }
                    break;
                #endregion

                #region 황야
                case team.황야:
                    if (synergy.check)
                    {
                        WildernessUI.transform.parent.SetSiblingIndex(0);

                        Wilderness_S_ui.SetActive(true);
                      
                    }

                    
                    break;
                    #endregion
            }
        }


        foreach (synergyJob synergy in synergyJobs)
        {
            switch (synergy.job)
            {

                #region 저주
                case Job.저주:
                    

                    if (synergy.check)
                    {
                        CurseUI.transform.parent.SetSiblingIndex(0);

                        Curse_S_ui.SetActive(true);
                       
                    }
                    break;
                #endregion
                
                #region 상인
                case Job.상인:
                    

                    if (synergy.check)
                    {
                        MerchantUI.transform.parent.SetSiblingIndex(0);

                        Merchant_S_ui.SetActive(true);
                       
                    }
                    break;
                #endregion

                #region 분쇄자
                case Job.분쇄자:
                    

                    if (synergy.check)
                    {
                        CrusherUI.transform.parent.SetSiblingIndex(0);

                        Pulverizer_S_ui.SetActive(true);
                      
                    }
                    break;
                #endregion

                #region 정비사
                case Job.정비사:
                    

                    if (synergy.check)
                    {
                        MechanicUI.transform.parent.SetSiblingIndex(0);

                        Maintenance_S_ui.SetActive(true);
                      
                    }
                    break;
                #endregion

                #region 전사
                case Job.전사:
                    
                    if (synergy.check)
                    {
                        WarriorUI.transform.parent.SetSiblingIndex(0);

                        Warrior_S_ui.SetActive(true);
                      
                    }
                    break;
                #endregion

                #region 속도광
                case Job.속도광:
                    

                    if (synergy.check)
                    {
                        SpeedsterUI.transform.parent.SetSiblingIndex(0);

                        Speed_S_ui.SetActive(true);
                     
                    }
                    break;
                #endregion

                #region 초월자
                case Job.초월자:
                    

                    if (synergy.check)
                    {
                        TranscendenceUI.transform.parent.SetSiblingIndex(0);

                        Transcendence_S_ui.SetActive(true);
                      
                    }
                    break;
                    #endregion
            }
        }


        // The player is restated before the placed units.
        player.Statesetting();
        Allstate();
    }

    /// <summary>
    /// Runs until stopped by SynergyCheck. Every 10 seconds, or 5 with Item_Wilderness, it spawns a
    /// train attack at the player whose damage is twice the summed attack damage of placed units
    /// named "기관사" or "용병". For example, units with 30 and 50 attack make the hit deal 160.
    /// WaitForSeconds uses scaled time, so the train pauses while timeScale is 0.
    /// </summary>
    IEnumerator trainCo() 
    {
        while (true)
        {
            
            yield return new WaitForSeconds(Item_Wilderness == true ? 5f : 10f);
            var eff = Instantiate(TrainSAttack, player.transform.position, Quaternion.identity);
            // Damage is summed again on every loop, so stat changes between shots are picked up.
            float damage = 0;
            foreach (var item in nowunits_Pre)
            {
                if (item.Name == "기관사" || item.Name == "용병") 
                {
                    damage += item.Now_state.attackdamage;
                }
            }

            // The attack_enemy that receives the damage sits on the spawned effect's first child.
            eff.transform.GetChild(0).GetComponent<attack_enemy>().damage = damage * 2;
        }
    }





    /// <summary>
    /// Runs after every Awake. It sets the stage title, caches two feedback entries, builds the
    /// synergy lists, copies monster stats from the data sheet into mobs, and shows the starting
    /// currency.
    /// </summary>
    void Start()
    {
        // Stage indices 0 to 9 each have a localized title in the "MyTable" table, looked up for
        // the locale index held by EscManager. Any other stageCount leaves StageName unchanged.
        switch (stageCount)
        {
            case 0:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "저승의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 1:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "흑마법의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 2:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "기괴한 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 3:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "말들의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 4:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "악마의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 5:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "정복자의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 6:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "해골의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 7:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "드래곤의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 8:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "고대의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 9:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "악몽의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                break;
        }

        // If several feedbacks match, the last MMF_Scale in uieff and the last MMF_Image in uitwo
        // are kept.
        foreach (var item in uieff.FeedbacksList)
        {
            if (item as MMF_Scale != null)
            {
                uieff_one = item as MMF_Scale;
            }
        }
        foreach (var item in uitwo.FeedbacksList)
        {
            if (item as MMF_Image != null)
            {
                uieff_two = item as MMF_Image;
            }
        }


        // Entries are created by casting each index to the enum, so this assumes Job and team
        // values run contiguously from 0.
        for (int i = 0; i < System.Enum.GetValues(typeof(Job)).Length; i++)
        {
           synergyJob newItem = new synergyJob();
            newItem.job = (Job)i;
            synergyJobs.Add(newItem);
        }

        for (int i = 0; i < System.Enum.GetValues(typeof(team)).Length; i++)
        {
            synergyteam newItem = new synergyteam();
            newItem.team = (team)i;
            synergyteams.Add(newItem);
        }

        // mobs[i] takes row i of mobdata, so the sheet needs at least mobs.Count rows. Wave picks
        // entries as 4 * stageCount + offset, with offsets 0 to 2 for normal monsters and 3 for
        // the boss.
        for (int i = 0; i < mobs.Count; i++)
        {
            mobs[i].name = mobdata.Sheet1[i].name;
            mobs[i].hp = mobdata.Sheet1[i].hp;
            mobs[i].attackcool = mobdata.Sheet1[i].attackcool;
            mobs[i].attackdamage = mobdata.Sheet1[i].attackdamage;
            mobs[i].speed = mobdata.Sheet1[i].speed;
            mobs[i].dis = mobdata.Sheet1[i].dis;
            mobs[i].scale = mobdata.Sheet1[i].scale;
            mobs[i].T_state = mobdata.Sheet1[i].T_state;
            mobs[i].A_state = mobdata.Sheet1[i].A_state;
        }
        // Gold and Jam are ints, so "F0" only prints the digits; all three gold labels and all
        // three jam labels are kept identical here and in Goldset and JamSet.
        goldtext.text = Gold.ToString("F0") + "G";
        storegoldtext.text= Gold.ToString("F0") + "G";
        invengoldtext.text = Gold.ToString("F0") + "G";
        Jamtext.text = Jam.ToString("F0");
        storeJamtext.text = Jam.ToString("F0");
        invenJamtext.text = Jam.ToString("F0");
    }
    /// <summary>
    /// Adding zero refreshes all six currency labels without changing the amounts.
    /// </summary>
    public void startgoldjem() 
    {
        Goldset(0);
        JamSet(0);
       
       
    }

    /// <summary>
    /// Every 500 calls, grants the player a permanent +5 hp buff and heals 5. Each buff gets a
    /// unique name, "Snack" followed by a running counter, so repeated grants stack; after 1000
    /// calls the buffs are Snack0 and Snack1.
    /// </summary>
    public void snackCount()
    {
        snackcount++;
        if (snackcount == 500)
        {
            snackcount = 0;
            plusstate plus = new plusstate();
            plus.state = new state();
            plus.state.hp = 5;
            plus.buffname = "Snack" + snackHPcount.ToString();
            plus.bufftimeMax = float.PositiveInfinity;
            player.buff(plus, null);
            player.heal(5);
            snackHPcount++;
        }
    }
    /// <summary>
    /// Runs when a wave is over. It mutes units, resets risk modifiers before the boss wave, shows
    /// the risk button only at the start of a stage, restates units, switches to store music, pays
    /// rewards, and then either schedules the store or shows the boss-clear screen.
    /// </summary>
    public void storeOn() 
    {
        notstoretime = 0;
        allUnitsoundoff(false);
        storeonCheck = true;
        notstoretime = 0;
        // wave_count is 4 here once the fourth normal wave has finished, so every risk modifier
        // drops to 0 before the boss wave.
        if (wave_count == 4) 
        {
            spawn_C = 0;
            HP_C = 0;
            Fast_C = 0;
            Time_C_Check = 0;
            fog_C_Check = 0;
            rush_C_Check = 0;
            gravit_C = 0;
            Pool_C = 0;
            Mana_C = 0;
        }


        // The risk button is offered only when wave_count is 0, after a boss has been cleared and
        // a new stage begins.
        if (wave_count != 0)
        {
            Riskbtn.SetActive(false);
        }
        else
        {
            Riskbtn.SetActive(true);
        }
    
    
    
    Allstate();

    // 중력 이펙트 종료
    StopCoroutine("Gravite");
    // 상점 BGM 재생
    SoundManager.Instance.ChangeBGM(StoreBgm, 1.5f);

        // Each active jandi pays 100 gold before the flat 1000 gold and 1 jam wave reward.
        for (int i = 0; i < jandi.Length; i++)
        {
            if (jandi[i].activeSelf)
            {
                Goldset(100, jandi[i].gameObject);
            }
        }

        Goldset(1000);
    JamSet(1);


    // A wave cleared with No_Hit still true grants StartManager's Start_goodplay jam. The flag is
    // then reset to true so that the next wave is judged on its own.
    if (player.No_Hit)
    {

        if (StartManager.Instance != null)
        {
            JamSet(StartManager.Instance.Start_goodplay);
        }

    }
    player.No_Hit = true;


    // Invoke with a delay uses scaled time, so the store opens 3 seconds later unless time is
    // paused first.
    if (!bossKill)
            Invoke("storeOM_Invoke", 3f);

        // After a boss kill the store is not scheduled. Instead the clear screen shows plusPoint
        // after adding 2, opens the building manager with one more building point, dims volume1,
        // and clears bossKill.
        if (bossKill)
        {
            plusPoint += 2;
            clear_uitext.text = "Point : " + plusPoint.ToString();
            Clear_state.SetActive(true);
            buildingGet.gameObject.SetActive(true);
            volume1.weight = 0;
            buildingGet.buildingPoint += 1;
            bossKill = false;
        }

        
    }

    /// <summary>
    /// 상점 밝기조절
    /// </summary>
    public void volumeOn()
    {
        // Sets volume1 back to full weight after storeOn has zeroed it for the boss-clear screen.
        volume1.weight = 1;
    }

    /// <summary>
    /// Turns every AudioSource under each placed unit on or off. The Unity null check skips units
    /// whose objects have been destroyed.
    /// </summary>
    public void allUnitsoundoff(bool on) 
    {
        if (nowunits_Pre == null) return;
        foreach (var item in nowunits_Pre)
        {
            if (item == null || item.gameObject == null)
                continue;

            AudioSource[] unitAudioSources = item.gameObject.transform.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource audioSource in unitAudioSources)
            {
                if(audioSource != null) { audioSource.enabled = on;}
                
            }
        }
    }
    /// <summary>
    /// Opens the store: refills dashes to the player's maximum, fills each dash icon (the image at
    /// child index 2 of every Dash_manager child), hides the in-game UI, and pauses time.
    /// </summary>
    public void storeOM_Invoke()
    {
        player.dashcount = (int)player.Now_state.dashcount_Max;
        for (int i = 0; i < player.Dash_manager.transform.childCount; i++)
        {
            player.Dash_manager.transform.GetChild(i).GetChild(2).GetComponent<Image>().fillAmount = 1;
        }
        ingameui.SetActive(false);
        storemanager.storeOn();
        storemanager.gameObject.SetActive(true);
        Time.timeScale = 0;
    }
    //웨이브 시작
    public bool storeonCheck = false;
    /// <summary>
    /// Begins the next wave. Wave 0 plays the stage intro cutscene, wave 4 plays the boss cutscene,
    /// and any other wave starts immediately. The store is hidden in all three cases.
    /// </summary>
    public void wavecheck()
    {
        if (wave_count == 0)
        {
            allUnitsoundoff(false);
            Time.timeScale = 1f;

            // door is taken from doors[stageCount] here, and Wave later uses it to trigger
            // "close".
            door = doors[stageCount].GetComponent<Animator>();
            // This rotation is where WaveStart and OnTimelineEnd tween the virtual camera back to
            // after a cutscene.
            originalRotation = Quaternion.Euler(45, 0, 0);
            wavestart = true;
            SoundManager.Instance.SoundZero();
            // During cutscenes the main camera renders only the Map and Floor layers; a
            // cullingMask of -1 restores every layer afterwards.
            Camera.main.cullingMask = LayerMask.GetMask("Map", "Floor");
            cut[stageCount].SetActive(true);
            cutstart = true;
            vcam.GetComponent<CinemachineBrain>().enabled = true;
            // The skip button appears only when the per-stage preference was already set, so each
            // cutscene must be watched once; the first viewing sets the key.
            if (PlayerPrefs.GetInt("Stage"+ stageCount.ToString()) == 1)
            {
                skipbtn.SetActive(true);
            }
            else
            {
                skipbtn.SetActive(false);
                PlayerPrefs.SetInt("Stage" + stageCount.ToString(), 1);

            }

            // Every jandi is reactivated at the start of a stage, so they can pay out again in
            // storeOn.
            for (int i = 0; i < jandi.Length; i++)
            {
                jandi[i].SetActive(true);
            }
        }

        else if (wave_count == 4) 
        {
            allUnitsoundoff(false);
            Time.timeScale = 1f;

            door = doors[stageCount].GetComponent<Animator>();
            originalRotation = Quaternion.Euler(45, 0, 0);
            wavestart = true;
            SoundManager.Instance.SoundZero();
            Camera.main.cullingMask = LayerMask.GetMask("Map", "Floor");
            bosscut[stageCount].SetActive(true);
            cutstart = true;
            vcam.GetComponent<CinemachineBrain>().enabled = true;
            if (PlayerPrefs.GetInt("Boss"+ stageCount.ToString()) == 1)
            {
                skipbtn.SetActive(true);
            }
            else 
            {
                skipbtn.SetActive(false);
                PlayerPrefs.SetInt("Boss" + stageCount.ToString(), 1);
            }
        }
        else
        {
            allUnitsoundoff(true);
            WaveStart();
        }

        
        storemanager.Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the death cutscene of the boss just beaten. Wave has already advanced stageCount, so
    /// stageCount - 1 is the cleared stage; clearing stage 2 makes stageCount 3 and plays
    /// bossdeathcut[2]. The skip button is never offered when stageCount is 10.
    /// </summary>
    public void bossDeathcut() 
    {
        ItemManager.Instance.StopSequence();
        allUnitsoundoff(false);
        Time.timeScale = 1f;

        
        originalRotation = Quaternion.Euler(45, 0, 0);
        wavestart = true;
        SoundManager.Instance.SoundZero();
        Camera.main.cullingMask = LayerMask.GetMask("Map", "Floor");
        bossdeathcut[stageCount - 1].SetActive(true);
        cutstart = true;
        vcam.GetComponent<CinemachineBrain>().enabled = true;
        if (PlayerPrefs.GetInt("Bossdeath"+ stageCount.ToString()) == 1)
        {
            if (stageCount != 10)
            {
                skipbtn.SetActive(true);
            }
        }
        else
        {
            skipbtn.SetActive(false);
            PlayerPrefs.SetInt("Bossdeath" + stageCount.ToString(), 1);

        }
    }

    /// <summary>
    /// Ends the boss death cutscene. Past stage index 9 the run is complete and ClearUI is shown.
    /// Otherwise the camera is restored, the cleared stage's door and map are swapped for the next
    /// map, and the run continues by mode: the event clear screen, the display screen, the
    /// boss-rush clear screen, or the store.
    /// </summary>
    public void bossCutdeathEnd() 
    {
        if (stageCount > 9) 
        {
            bossdeathcut[stageCount - 1].SetActive(false);
            ClearUI.gameObject.SetActive(true);
            bossdeathcut[stageCount - 1].SetActive(false);
            Camera.main.fieldOfView = 18;

            // -1 sets every bit of the mask, so all layers render again.
            Camera.main.cullingMask = -1;
        }
        else
        {


            allUnitsoundoff(true);
            vcam.GetComponent<CinemachineBrain>().enabled = false;
            bossdeathcut[stageCount - 1].SetActive(false);
            Camera.main.fieldOfView = 18;

            Camera.main.cullingMask = -1;

            Camera.main.transform.localPosition = Vector3.zero;
            skipbtn.SetActive(false);

            cutstart = false;

            // The virtual camera eases back to the 45-degree gameplay angle over half a second.
            vcam.transform.DORotateQuaternion(originalRotation, 0.5f).SetEase(Ease.InOutSine);
            door.gameObject.SetActive(false);

            doors[stageCount - 1].SetActive(false);
            Maps[stageCount - 1].SetActive(false);
            Maps[stageCount].SetActive(true);
            // Event mode stops the run timer and ends the stage here, so no store or next wave
            // follows.
            if (StartManager.Instance.eventmod)
            {
                timer.StopTimer();
                bossrushclearui_event.SetActive(true);
                return;
            }
            if(display)
            {
                // Display builds stop after the fourth stage (stageCount above 3) with displayui
                // shown and time paused.
                if (stageCount > 3) {
                    displayui.SetActive(true);
                    Time.timeScale = 0;
                }
                else
                {
                    storeOn();
                }
                              
            }
            else
            {
                if (bossrush)
                {
                    Time.timeScale = 0;
                    bossrushclearui.SetActive(true);
                }
                else
                    storeOn();
            }
            

        }
    }

    /// <summary>
    /// Repeats the event-mode ending of bossCutdeathEnd by itself: the timer stops and the event
    /// clear screen is shown.
    /// </summary>
    public void testvoid() 
    {
        if (StartManager.Instance.eventmod)
        {
            timer.StopTimer();
            bossrushclearui_event.SetActive(true);
        }
    }

    //컷신 스킵
    public void skipcut()
    {
        // Skipping works only while stageCount is below 10. A boss death cut still showing for the
        // previous stage is finished through bossCutdeathEnd; any other cut ends through WaveStart
        // while cutstart is still true.
        if (stageCount < 10)
        {
            // The stageCount > 0 check comes first, so bossdeathcut is never indexed at -1 on the
            // first stage.
            if (stageCount > 0 && bossdeathcut[stageCount - 1].activeSelf)
            {
                bossCutdeathEnd();
                door.gameObject.SetActive(false);
                cutvolum.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>().weight = 0;
                Vector3 doorPos = door.gameObject.transform.position;
                // The door is snapped to y = 0, the position it has at the end of the cutscene.
                door.gameObject.transform.position = new Vector3(doorPos.x, 0, doorPos.z);
            }
            else
            {
                // Skipping the boss cut kills the music fade and restores full volume before
                // starting the boss music, because the fade would otherwise keep the music silent.
                if (bosscut[stageCount].activeSelf)
                {
                    SoundManager.Instance.bgmzerotween.Kill();
                    SoundManager.Instance.bgmSource.volume = 1;
                    chagebgm();
                }

                WaveStart();
                Camera.main.transform.position = Vector3.zero;
                cutvolum.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>().weight = 0;
                Vector3 doorPos = door.gameObject.transform.position;
                door.gameObject.transform.position = new Vector3(doorPos.x, 0, doorPos.z);

                // Stage 6 has a door child that must be shown when its cut is skipped.
                if (stageCount == 6)
                {
                    door.transform.GetChild(0).gameObject.SetActive(true);
                }
                door.gameObject.SetActive(true);
            }

            allUnitsoundoff(true);
            // Activates the store's root object; wavecheck hid the store object itself, and that
            // stays inactive.
            storemanager.Instance.transform.root.gameObject.SetActive(true);
            skipbtn.SetActive(false);
        }
    }

    
    /// <summary>
    /// Returns the cameras to gameplay after a cutscene. cutstart is cleared at once, but
    /// waverealstart runs only when the 0.8 second rotation tween completes, so the wave starts
    /// after the camera has settled.
    /// </summary>
    public void OnTimelineEnd()
    {
        vcam.fieldOfView = 18;
        Camera.main.transform.DOLocalMove(Vector3.zero, 0.8f);
        //플레이어 이동시작
        cutstart = false;
        vcam.transform.DORotateQuaternion(originalRotation, 0.8f).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            waverealstart();
        });

        

    }
    //웨이브실제 시작
    public void WaveStart()
    {
        ItemManager.Instance.StopSequence();
        if (cutstart)
        {

            allUnitsoundoff(true);
            // Stage 9 puts its door at a fixed local position, rotation and scale, and swaps which
            // door child is shown; on the boss wave both children are hidden.
            if (stageCount == 9) 
            {
                door.transform.localPosition = new Vector3(0, 0, 0);
                door.transform.localRotation = Quaternion.Euler(0, 90, 0);
                door.transform.localScale = new Vector3(1.857921f, 4.130639f, 1.85792f);
                door.transform.GetChild(0).gameObject.SetActive(false);
                door.transform.GetChild(1).gameObject.SetActive(true);
                if (wave_count == 4) 
                {
                    door.transform.GetChild(1).gameObject.SetActive(false);
                }
            }

            // 브레인 끄기
            vcam.GetComponent<CinemachineBrain>().enabled = false;
            cut[stageCount].SetActive(false);
            bosscut[stageCount].SetActive(false);
            Maps[stageCount].SetActive(true);

            Camera.main.cullingMask = -1;
            OnTimelineEnd();
            skipbtn.SetActive(false);
            
         
        }
        else 
        {
            waverealstart();

        }

    }
    

    /// <summary>
    /// Starts a wave after any cutscene. It shows the wave progress, resets per-wave player flags
    /// and store limits, applies a pending risk with its artifacts, shows the stage and wave
    /// titles, resets the wall, pays wall gold, starts the Wave coroutine, and starts optional risk
    /// effects.
    /// </summary>
    public void waverealstart()
    {

        ingameui.SetActive(true);


        for (int i = 0; i < stagecheckui.transform.childCount; i++)
        {
            // Every progress marker is hidden first, so only the marker for the current wave is
            // visible.
            stagecheckui.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            stagecheckui.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
        }
        // Progress is a quarter per completed wave (wave 2 shows 0.5). stagecheckui needs a child
        // for each wave index up to 4, and each child needs a grandchild for every charcount
        // value.
        stagecheckui.GetComponent<Image>().fillAmount = wave_count * 0.25f;
        stagecheckui.transform.GetChild(wave_count).GetChild(charmanager.Instance.charcount).gameObject.SetActive(true);


        // Per-wave player flags reset here, along with the store's caps of 3000 and 10 jam.
        player.backhit = true;
        player.light_wartime = 0;
        storemanMax = 3000;
        MaxJam = 10;
        player.light_warOn = false;
        light_warrior_alter = false;



        // Clearing storeonCheck lets Update call storeOn again once this wave is over.
        storeonCheck = false;

        Camera.main.farClipPlane = 1000;

        player.GetComponent<AudioSource>().Play();
        player.light_warOn = false;
        // With Item_Slayer, every placed unit named "슬레이어" grants 1 jam at wave start.
        if (Item_Slayer) 
        {
            foreach (var item in nowunits_Pre)
            {
                if (item.Name == "슬레이어") 
                {
                    GameManager.Instance.JamSet(1);
                }
            }
        
        }


        //이벤트 리스크
        
            if (SelectRiskUI != null)
            {
                
                 // The chosen risk is applied by its name, and then each artifact slot still
                 // active on the risk UI is granted.
                 RiskManager.Instance.selectrisk(SelectRiskUI.thisrisk.Name, SelectRiskUI.thisrisk);
                for (int i = 0; i < SelectRiskUI.artifactUI_Risks.Length; i++)
                {
                    if (SelectRiskUI.artifactUI_Risks[i].gameObject.activeSelf)
                    {
                        // Each active artifact is given as a deep copy, and then its own power is
                        // triggered, Synergy situation first and then None.
                        item item = SelectRiskUI.artifactUI_Risks[i].thisitem.DeepCopy();
                        // The item panel that GetItem opens is closed at once, because the item
                        // comes from the risk and not from the player's choice.
                        ItemManager.Instance.GetItem(item);
                        ItemManager.Instance.ItemExuiUI.SetActive(false);

                        // Only held entries equal to the granted copy are powered, first those of
                        // the Synergy situation and then those of None.
                        foreach (var haveitem in ItemManager.Instance.haveitems)
                        {
                            if (haveitem.situation == situation.Synergy && haveitem == item)
                            {
                                ItemManager.Instance.itemPower(haveitem, situation.Synergy);
                            }
                        }

                        foreach (var haveitem in ItemManager.Instance.haveitems)
                        {
                            if (haveitem.situation == situation.None && haveitem == item)
                            {
                                ItemManager.Instance.itemPower(haveitem, situation.None);
                            }
                        }

                        // Units are restated after each artifact so that the next artifact sees
                        // updated stats.
                        foreach (Unit unit in nowunits_Pre)
                        {
                            unit.Statesetting();                        
                        }

                    }
                }
            }
            

            


        

        // The risk icon is hidden on the boss wave and otherwise fades in from transparent to
        // white over 2 seconds.
        riskimg.gameObject.SetActive(wave_count != 4);
        riskimg.color = Color.clear;
        if (wave_count != 4) 
        {
            riskimg.DOColor(Color.white, 2);
        }


        // Same stage title lookup as Start, repeated because the stage may have changed since
        // then.
        switch (stageCount)
        {
            case 0:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "저승의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                break;
            case 1:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "흑마법의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 2:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "기괴한 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 3:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "말들의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 4:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "악마의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 5:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "정복자의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 6:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "해골의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 7:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "드래곤의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 8:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "고대의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);

                break;
            case 9:
                StageName.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "악몽의 문", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
                break;

        }
        // The boss wave reads "Wave : Boss", and normal waves are shown one-based (wave_count 2
        // gives "Wave : 3").
        WaveText.text = "Wave : " + (wave_count == 4 ? "Boss" : (wave_count + 1).ToString());
        if (wave_count != 4) 
        {
            
            WaveStarttext.transform.parent.gameObject.SetActive(true);
            // The banner joins the localized stage title with the one-based wave number and
            // "Wave".
            WaveStarttext.text = StageName.text + " " + (wave_count + 1).ToString() + " Wave";
        }

        // The wall is rebuilt each wave: its parent's collider center is dropped to y = 0, the
        // parent is reactivated, hp returns to Maxhp, and the bar is set to full.
        if (Wall_B != null)
        {
            Wall_B.transform.parent.GetComponent<BoxCollider>().center = new Vector3(Wall_B.transform.parent.GetComponent<BoxCollider>().center.x, 0, Wall_B.transform.parent.GetComponent<BoxCollider>().center.z);
            Wall_B.transform.parent.gameObject.SetActive(true);
            Wall_B.GetComponent<Wall_Buliding>().hp = Wall_B.GetComponent<Wall_Buliding>().Maxhp;
            Wallhpbar.fillAmount = Wall_B.GetComponent<Wall_Buliding>().hp / Wall_B.GetComponent<Wall_Buliding>().Maxhp;
        }
        if (wall_gold_threeOn)
        {
            // Pays 1% of current gold, capped at 500; 30000 gold pays 300, and 80000 pays 500.
            // Goldset truncates fractions, so 1234 gold pays 12.
            Goldset(Gold * 0.01f >= 500 ? 500 : Gold * 0.01f);
        }
        
        // The player has the star state for the wave's first second, until starend clears it.
        player.star = true;
        Invoke("starend", 1f);
        #region 웨이브 시작시 보스튜토리얼


        Time.timeScale = 1;
        // The coroutine starts before the boss tutorial can pause time, so its first wait only
        // counts down once time resumes.
        StartCoroutine(Wave(wave_count == 4));

        if (wave_count == 4) 
        {
            if (PlayerPrefs.GetInt("Tutorial_boss") == 0)
            {
                Tuto_boss.SetActive(true);
                Time.timeScale = 0;

                PlayerPrefs.SetInt("Tutorial_boss", 1);
            }
        }
        #endregion


        #region 새리스크스킬
        // The gravity risk is active whenever gravit_C is positive; storeOn stops the coroutine by
        // name.
        if (gravit_C > 0)
        {
            //스킬실행
            StartCoroutine("Gravite");
        }
        #endregion
        
        #region 전웨이브대시불
        player.waveDashfull();
        #endregion

    }

    /// <summary>
    /// Parses an HTML color string such as "#RRGGBB" and returns white when parsing fails.
    /// </summary>
    public Color ColorHex(string code)
    {
        Color color;

        if (ColorUtility.TryParseHtmlString(code, out color))
        {
            return color;
        }
        else
        {
            return Color.white;
        }
    }
    public void starend() 
    {
        player.star = false;
    }

    /// <summary>
    /// Every 10 scaled seconds, spawns a gravity field at the player, marks it as the risk version,
    /// and sets its speed state to gravit_C. It loops until storeOn stops it.
    /// </summary>
    public IEnumerator Gravite() 
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            GameObject gravity = Instantiate(gravit_C_pre, player.transform.position, Quaternion.identity);
            gravity.GetComponent<curseP>().this_Gravit_C = true;
            gravity.GetComponent<curseP>().xstate.state.speed = gravit_C;
        }
      
    }

    //재화먹기
    public void Goldset(float P_gold , GameObject coin = null) 
    {
        Gold += (int)P_gold;
        goldtext.text = Gold.ToString("F0") + "G";
        storegoldtext.text = Gold.ToString("F0") + "G";
        invengoldtext.text = Gold.ToString("F0") + "G";

    }
    /// <summary>
    /// Adds P_Jam, which may be negative, and refreshes all three jam labels.
    /// </summary>
    public void JamSet(int P_Jam, GameObject coin = null) 
    {
        Jam += P_Jam;

        Jamtext.text = Jam.ToString("F0");
        storeJamtext.text = Jam.ToString("F0");
        invenJamtext.text = Jam.ToString("F0");
    }
    /// <summary>
    /// Plays the boss track of the current stage with no fade; bossBgm needs an entry for each
    /// stage index.
    /// </summary>
    public void chagebgm() 
    {
        SoundManager.Instance.ChangeBGM(bossBgm[stageCount],0);
    }


    //웨이브 진행 (몬스터 스폰)
    public IEnumerator Wave(bool bossstage)
    {
        if (!bossstage)
        {
            SoundManager.Instance.ChangeBGM(battleBgm, 0.2f);
        }
        player.speedcount = 0;

        //초월자 시너지
        foreach (synergyJob synergy in synergyJobs)
        {
            // Only when the 초월자 job synergy is complete does each placed unit of that job get
            // thisTranscendent_in.
            if (synergy.job == Job.초월자 && synergy.check)
            {
                foreach (Unit unit in nowunits_Pre)
                {
                    if (unit.US.Job == Job.초월자)
                    {
                        unit.thisTranscendent_in();
                    }
                }
            }
        }

        player.namedesbuff("Player");
        Camera.main.GetComponent<CameraManager>().cameraGoGo();
        // The four player skill cooldowns are set to 100 at the start of every wave.
        player.Luna_Qskill_cool = 100;
        player.Luna_Mouseskill_cool = 100;
        player.Solar_Mouseskill_cool = 100;
        player.Solar_Qskill_cool = 100;

        // wavestart turns true after 3.85 seconds, and wave-start items fire 0.5 seconds after
        // that.
        yield return new WaitForSeconds(3.85f);
        wavestart = true;
        yield return new WaitForSeconds(0.5f);

        foreach (item haveitem in ItemManager.Instance.haveitems)
        {
            if (haveitem.situation == situation.WaveStart)
            {
                ItemManager.Instance.itemPower(haveitem, situation.WaveStart);
            }
        }

        if (charmanager.Instance != null && charmanager.Instance.myweapon == 5)
        {
            player.weapon_5();
        }
        // No_Hit is set at wave start, and storeOn reads it at the end of the wave for the no-hit
        // jam bonus.
        player.No_Hit = true;

        // Rows are five per stage, matching the wave indices 0 to 4.
        int waveIndex = 5 * stageCount + wave_count;
        // Risk spawn_C adds a fraction of the base count, truncated; a base of 20 with spawn_C
        // 0.25 spawns 25.
        int mobCount = wavemobcountmax[waveIndex] + (int)(wavemobcountmax[waveIndex] * spawn_C);
        mobcounttext.text = mobCount.ToString();
        Allwavecount = mobCount;
        nowmobmaxcount = mobCount;

        for (int i = 0; i < mobCount; i++)
        {
            mobstate nowmob;
            if (bossstage)
            {
                // The boss is mob entry 3 of the stage's four-entry block, so stage 2's boss is
                // mobs[11].
                nowmob = mobs[4 * stageCount + 3];
            }
            else
            {
                // Random.Range with int arguments excludes the maximum, so normal waves pick
                // offsets 0, 1 or 2.
                nowmob = mobs[4 * stageCount + Random.Range(0, 3)];
            }

            mobSpawn(null, nowmob, bossstage);
            // nowmobmaxcount counts monsters still to spawn; Update opens the store only when it
            // and the live list are both empty.
            nowmobmaxcount--;

            if (!bossstage)
            {
                // The spacing uses the base count, not the scaled one. Stage 2 with a base of 20
                // waits 9.6 / 20 = 0.48 seconds, so spawn_C makes the wave last longer.
                yield return new WaitForSeconds((8f + stageCount * 0.8f) / wavemobcountmax[waveIndex]);
            }
        }

        if (!bossstage)
        {
            wave_count++;
            wavestart = false;
        }
        else
        {
            // A cleared boss resets the wave counter and moves to the next stage, then waits 3
            // more seconds before closing the door.
            wave_count = 0;
            stageCount++;
            yield return new WaitForSeconds(3f);
        }

        wavestart = false;
        // The door here is the one wavecheck took from doors at the start of the stage.
        door.SetTrigger("close");
    }


    public AudioClip[] bossBgm;


    #region 재화 변화
    public int Gold;
    public int Jam;

    public TextMeshProUGUI Jamtext;
    public TextMeshProUGUI storeJamtext;
    public TextMeshProUGUI invengoldtext;
    public TextMeshProUGUI goldtext;
    public TextMeshProUGUI storegoldtext;
    public TextMeshProUGUI invenJamtext;
    #endregion
    
    #region 웨이브
    public bool tustop;
    public GameObject skipbtn;
    public DamageNumber dn;
    public DamageNumber shildn;
    public Camera vcam;
    public List<GameObject> cut;
    public List<GameObject> doors;
    /// <summary>
    /// Set by wavecheck; WaveStart, skipcut and bossCutdeathEnd move and hide it.
    /// </summary>
    public Animator door;

    public List<GameObject> bosscut;
    public List<GameObject> bossdeathcut;
    private Quaternion originalRotation;
    public AudioClip battleBgm;
    //몬스터스텟 조정
    [HideInInspector]
    public float spawn_C;
    [HideInInspector]
    public float HP_C;
    [HideInInspector]
    public float Fast_C;
    [HideInInspector]
    public float gravit_C;
    [HideInInspector]
    public float Pool_C;
    [HideInInspector]
    public float Mana_C;






    #endregion




    public GameObject Riskbtn;
    public GameObject Nextwavebtn;
    public GameObject manabar;
    public GameObject inven;
    public Unitget unitget;
    public List<bossEX> bossExes;
    public GameObject fire_C_pre;
    public GameObject fog_C_pre;
    public GameObject gravit_C_pre;
    public GameObject jam;
    public MMF_Player uieff;
    public MMF_Player uitwo;
    public MMF_Scale uieff_one;
    public MMF_Image uieff_two;
    public AudioSource gamemanagerAU;
    public AudioClip GoldAU;
    public AudioClip JamAU;
    public bool cheat;

    public RiskUI SelectRiskUI;
    public UnityEngine.UI.Button NextWavebtn;
    public TextMeshProUGUI mobcounttext;
    /// <summary>
    /// Seconds the field has stayed empty outside a wave; Update opens the store after 3 seconds
    /// and resets it to 0.
    /// </summary>
    public float notstoretime;

    public TextMeshProUGUI StageName;
    public TextMeshProUGUI WaveText;
    public TextMeshProUGUI WaveStarttext;
    public AudioClip StoreBgm;
    public bool twosa;
    public GameObject redring;
    public GameObject greenring;
    public GameObject deathBoompre;
    public MMF_Player cameraMMF;
    public MMF_Player cameraMMF_playerhit;

    public void cameraShake()
    {
        cameraMMF.PlayFeedbacks();
    }

    public void cameraShake_player()
    {
        cameraMMF_playerhit.PlayFeedbacks();
    }






    /// <summary>
    /// Counted by snackCount; it returns to 0 each time it reaches 500 and a buff is granted.
    /// </summary>
    public int snackcount;
    public int snackHPcount;
    public castle castleSC;
    public DamageNumber point;

    public GameObject displayui;
    public GameObject cutvolum;
    public GameObject TrainSAttack;

    public TextMeshProUGUI bossname;
    public Image HPbar_Boss;

    public Xstate C_xstate;
    #region 시너지
    public Image The_afterlifeUI;
    public Image S_The_afterlifeUI;
    public Image DungeonUI;
    public Image S_DungeonUI;
    public Image FantasyUI;
    public Image S_FantasyUI;
    public Image OtherworldUI;
    public Image S_OtherworldUI;
    public Image PerformerUI;
    public Image S_PerformerUI;
    public Image TrapUI;
    public Image S_TrapUI;
    public Image WildernessUI;
    public Image S_WildernessUI;
    public Image KnightUI;
    public Image S_KnightUI;
    public Image Anomalous_phenomenonUI;
    public Image S_Anomalous_phenomenonUI;
    public Image CurseUI;
    public Image S_CurseUI;
    public Image MerchantUI;
    public Image S_MerchantUI;
    public Image CrusherUI;
    public Image S_CrusherUI;
    public Image MechanicUI;
    public Image S_MechanicUI;
    public Image WarriorUI;
    public Image S_WarriorUI;
    public Image SpeedsterUI;
    public Image S_SpeedsterUI;
    public Image TranscendenceUI;
    public Image S_TranscendenceUI;

    #endregion

    //상점
    #region 새창고 변수
    //아이템 변수 2  타입이냐 아이템이냐에 따라 나옴

    public int newStoremanCount;
    /// <summary>
    /// NewItem_Curse enables slow and NewItem_Pulverizer enables Pulverizer; the other flags are
    /// read elsewhere.
    /// </summary>
    public bool NewItem_Curse;
    public bool NewItem_Merchant;
    public bool NewItem_Pulverizer;
    public bool NewItem_Maintenance;
    public bool NewItem_Warrior;
    public bool NewItem_Speed;
    public bool NewItem_Transcendence;
    public bool NewItem_Netherworld;
    public bool NewItem_Dungeon;
    public bool NewItem_Fantasy;
    public bool NewItem_Otherworld;
    public bool NewItem_Performance;
    public bool NewItem_Trap;
    public bool NewItem_Wilderness;
    public bool NewItem_Knight;
    public bool NewItem_AnomalousPhenomenon;
    public bool NewItem_JealousSoul;
    public bool NewItem_Angel;
    public bool NewItem_RunningSoul;
    public bool NewItem_Shopkeeper;
    public bool NewItem_Viking;
    public bool NewItem_Slayer;
    public bool NewItem_Blacksmith;
    public bool NewItem_PotionMerchant;
    public bool NewItem_Wanderer;
    public bool NewItem_CurseWitch;
    public bool NewItem_Repairer;
    public bool NewItem_Purifier;
    public bool NewItem_Haru;
    public bool NewItem_ThornTrap;
    public bool NewItem_Cannon;
    public bool NewItem_Mercenary;
    public bool NewItem_Engineer;
    public bool NewItem_LittleKnight;
    public bool NewItem_HauntedCar;
    public bool NewItem_StrangeSign;



    #endregion



    #region 유닛 발화창 쿨
    /// <summary>
    /// Each synergy has a MaxTime set in Awake and a _Time that Update adds deltaTime to while the
    /// synergy is complete. The cooldown image shows 1 - Time / MaxTime, so Curse at 4 of 10
    /// seconds shows 0.6.
    /// </summary>
    [HideInInspector]
    public float Curse_MaxTime;
    [HideInInspector]
    public float Curse_Time;
    [HideInInspector]
    public float Merchant_MaxTime;
    [HideInInspector]
    public float Merchant_Time;
    [HideInInspector]
    public float Pulverizer_MaxTime;
    [HideInInspector]
    public float Pulverizer_Time;
    [HideInInspector]
    public float Maintenance_MaxTime;
    [HideInInspector]
    public float Maintenance_Time;
    [HideInInspector]
    public float Warrior_MaxTime;
    [HideInInspector]
    public float Warrior_Time;
    [HideInInspector]
    public float Speed_MaxTime;
    [HideInInspector]
    public float Speed_Time;
    [HideInInspector]
    public float Transcendence_MaxTime;
    [HideInInspector]
    public float Transcendence_Time;
    [HideInInspector]
    public float Netherworld_MaxTime;
    [HideInInspector]
    public float Netherworld_Time;
    [HideInInspector]
    public float Dungeon_MaxTime;
    [HideInInspector]
    public float Dungeon_Time;
    [HideInInspector]
    public float Fantasy_MaxTime;
    [HideInInspector]
    public float Fantasy_Time;
    [HideInInspector]
    public float Otherworld_MaxTime;
    [HideInInspector]
    public float Otherworld_Time;
    [HideInInspector]
    public float Performance_MaxTime;
    [HideInInspector]
    public float Performance_Time;
    [HideInInspector]
    public float Trap_MaxTime;
    [HideInInspector]
    public float Trap_Time;
    [HideInInspector]
    public float Wilderness_MaxTime;
    [HideInInspector]
    public float Wilderness_Time;
    [HideInInspector]
    public float Knight_MaxTime;
    [HideInInspector]
    public float Knight_Time;
    [HideInInspector]
    public float AnomalousPhenomenon_MaxTime;
    [HideInInspector]
    public float AnomalousPhenomenon_Time;



    #endregion

    #region 앰블럼

    public bool Item_The_afterlife;
    public bool Item_Dungeon;
    public bool Item_Fantasy;
    public bool Item_Otherworld;
    public bool Item_Performer;
    public bool Item_Trap;
    /// <summary>
    /// Halves the train interval in trainCo from 10 seconds to 5.
    /// </summary>
    public bool Item_Wilderness;
    public bool Item_Knight;
    public bool Item_Anomalous_phenomenon;
    public bool Item_Curse;
    public bool Item_Merchant;
    public bool Item_Crusher;
    public bool Item_Mechanic;
    public bool Item_Warrior;
    public bool Item_Speedster;
    public bool Item_Transcendence;

    public bool Item_angle;

    public bool Item_hal;

    public bool Itme_postore;
    public bool Item_Repairman;
    public bool Item_Cannon;
    public bool Item_Peyote;
    public bool Item_rider;
    /// <summary>
    /// Makes waverealstart grant 1 jam per placed "슬레이어" unit.
    /// </summary>
    public bool Item_Slayer;
    public bool Item_boom;
    public bool Item_Nia;
    public bool Item_merry;
    public bool Item_potty;
    public bool Item_oldcar;

    #endregion





    #region 전역범위하는 룰! 아싸! 한번에!
    public List<state> allUnitstate;

    public List<state> allUnitXstate;
    //유닛배치 해주는 리스트
    public List<Unit> nowunits_Pre;
    //유닛배치 리스트
    public List<Unitstate> nowUnits;
    //현재 리스트
    public GameObject playerhiteff;
    public GameObject fainting_star;
    public GameObject starpre;
    public DamageNumber GoldDn;
    public DamageNumber JemDn;


    /// <summary>
    /// True from shortly after a wave starts until its spawning ends; while it is true, Update's
    /// idle timer cannot open the store.
    /// </summary>
    public bool wavestart;


    #endregion







    public storemanager storemanager;



    public GameObject castle;
    public bool gameovercheck;
    public mobdata mobdata;
    public GameObject hiteff;


    

    public Player player;

    public bool BrokenNeckWoman;
    /// <summary>
    /// Counts Alpha0 presses in Update without resetting, so the second press and every one after
    /// it reload the "Ingame" scene.
    /// </summary>
    private int zeroPressCount;

    #region 몬스터스폰

    /// <summary>
    /// Four entries per stage: three normal monster types followed by the boss, with stats copied
    /// from mobdata in Start.
    /// </summary>
    public List<mobstate> mobs;
    //몬스터 리스트에 담기용
    public List<int> wavemobcountmax;
    //히트창에 몬스터 숫자
    public Transform spawnpos;
    //몬스터스폰 방향
    public List<GameObject> NowSpawnmobs;

    #endregion

    /// <summary>
    /// Store limits that waverealstart resets to 3000 and 10 at the start of every wave.
    /// </summary>
    public float storemanMax = 3000f;
    public int MaxJam = 10;




    /// <summary>
    /// Runs every frame: reapplies the cursor, handles the event-clear and debug keys, advances
    /// cooldowns of complete synergies, opens the inventory, and counts idle time toward opening
    /// the store.
    /// </summary>
    public void Update()
    {
        if (!notcursor)
        {
            // 커서 모양을 설정 (아이콘, 핫스팟 위치, 커서 모드)
            Cursor.SetCursor(cursorTexture, new Vector2(10, 10) /*핫스팟 */, CursorMode.ForceSoftware);
        }

        // While the event clear screen is up, Alpha0 reveals its button; the same press also
        // counts toward the scene reload below.
        if (bossrushclearui_event.activeSelf && Input.GetKeyDown(KeyCode.Alpha0))
        {
            bossrushclearui_Button.SetActive(true);
        }


        // Only complete synergies advance. Each frame, the effect check runs before the time is
        // added, so the effect appears one frame after the accumulated time first reaches MaxTime.
        foreach (synergyteam item in synergyteams)
        {
            if (item.check)
            {
                switch (item.team)
                {
                    case team.저승:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----

                        if (!Netherworld_S_EffCheck && Netherworld_MaxTime <= Netherworld_Time)
                        {
                            Netherworld_S_EffCheck = true;
                            Netherworld_S_Eff.SetActive(true);

                            Netherworld_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);

                        }

                        // ---- 3) 쿨타임 진행 ----
                        Netherworld_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Netherworld_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Netherworld_Time / Netherworld_MaxTime);

                        break;
                    case team.던전:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Dungeon_S_EffCheck && Dungeon_MaxTime <= Dungeon_Time)
                        {
                            Dungeon_S_EffCheck = true;
                            Dungeon_S_Eff.SetActive(true);
                            Dungeon_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Dungeon_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Dungeon_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Dungeon_Time / Dungeon_MaxTime);

                        break;
                    case team.판타지:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Fantasy_S_EffCheck && Fantasy_MaxTime <= Fantasy_Time)
                        {
                            Fantasy_S_EffCheck = true;
                            Fantasy_S_Eff.SetActive(true);
                            Fantasy_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Fantasy_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Fantasy_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Fantasy_Time / Fantasy_MaxTime);
                        break;
                    case team.이계인:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Otherworld_S_EffCheck && Otherworld_MaxTime <= Otherworld_Time)
                        {
                            Otherworld_S_EffCheck = true;
                            Otherworld_S_Eff.SetActive(true);
                            Otherworld_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Otherworld_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Otherworld_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Otherworld_Time / Otherworld_MaxTime);
                        break;
                    case team.연주자:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Performance_S_EffCheck && Performance_MaxTime <= Performance_Time)
                        {
                            Performance_S_EffCheck = true;
                            Performance_S_Eff.SetActive(true);
                            Performance_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Performance_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Performance_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Performance_Time / Performance_MaxTime);
                        break;
                    case team.함정:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Trap_S_EffCheck && Trap_MaxTime <= Trap_Time)
                        {
                            Trap_S_EffCheck = true;
                            Trap_S_Eff.SetActive(true);
                            Trap_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Trap_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Trap_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Trap_Time / Trap_MaxTime);
                        break;
                    case team.황야:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Wilderness_S_EffCheck && Wilderness_MaxTime <= Wilderness_Time)
                        {
                            Wilderness_S_EffCheck = true;
                            Wilderness_S_Eff.SetActive(true);
                            Wilderness_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Wilderness_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Wilderness_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Wilderness_Time / Wilderness_MaxTime);
                        break;
                    case team.기사:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Knight_S_EffCheck && Knight_MaxTime <= Knight_Time)
                        {
                            Knight_S_EffCheck = true;
                            Knight_S_Eff.SetActive(true);
                            Knight_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Knight_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Knight_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Knight_Time / Knight_MaxTime);
                        break;
                    case team.이상현상:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!AnomalousPhenomenon_S_EffCheck && AnomalousPhenomenon_MaxTime <= AnomalousPhenomenon_Time)
                        {
                            AnomalousPhenomenon_S_EffCheck = true;
                            AnomalousPhenomenon_S_Eff.SetActive(true);
                            AnomalousPhenomenon_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        AnomalousPhenomenon_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        AnomalousPhenomenon_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (AnomalousPhenomenon_Time / AnomalousPhenomenon_MaxTime);
                        break;
                }
            }
            
        }
        foreach (synergyJob item in synergyJobs)
        {
            if (item.check)
            {
                switch (item.job)
                {
                    #region 저주
                    case Job.저주:

                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----

                        if (!Curse_S_EffCheck && Curse_MaxTime <= Curse_Time)
                        {
                            Curse_S_EffCheck = true;
                            Curse_S_Eff.SetActive(true);

                            Curse_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);

                        }

                        // ---- 3) 쿨타임 진행 ----
                        Curse_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Curse_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Curse_Time / Curse_MaxTime);

                        break;
                    #endregion

                    #region 상인
                    case Job.상인:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Merchant_S_EffCheck && Merchant_MaxTime <= Merchant_Time)
                        {
                            Merchant_S_EffCheck = true;
                            Merchant_S_Eff.SetActive(true);
                            Merchant_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Merchant_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Merchant_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Merchant_Time / Merchant_MaxTime);
                        break;
                    #endregion

                    #region 분쇄자
                    case Job.분쇄자:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Pulverizer_S_EffCheck && Pulverizer_MaxTime <= Pulverizer_Time)
                        {
                            Pulverizer_S_EffCheck = true;
                            Pulverizer_S_Eff.SetActive(true);
                            Pulverizer_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Pulverizer_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Pulverizer_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Pulverizer_Time / Pulverizer_MaxTime);
                        break;
                    #endregion

                    #region 정비사
                    case Job.정비사:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Maintenance_S_EffCheck && Maintenance_MaxTime <= Maintenance_Time)
                        {
                            Maintenance_S_EffCheck = true;
                            Maintenance_S_Eff.SetActive(true);
                            Maintenance_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Maintenance_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Maintenance_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Maintenance_Time / Maintenance_MaxTime);
                        break;
                    #endregion


                    #region 전사
                    case Job.전사:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Warrior_S_EffCheck && Warrior_MaxTime <= Warrior_Time)
                        {
                            Warrior_S_EffCheck = true;
                            Warrior_S_Eff.SetActive(true);
                            Warrior_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Warrior_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Warrior_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Warrior_Time / Warrior_MaxTime);
                        break;
                    #endregion

                    #region 속도광
                    case Job.속도광:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Speed_S_EffCheck && Speed_MaxTime <= Speed_Time)
                        {
                            Speed_S_EffCheck = true;
                            Speed_S_Eff.SetActive(true);
                            Speed_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Speed_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Speed_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Speed_Time / Speed_MaxTime);
                        break;
                    #endregion

                    #region 초월자
                    case Job.초월자:
                        // ---- 2) 쿨타임 차오를 때 이펙트 재생 한 번만 ----
                        if (!Transcendence_S_EffCheck && Transcendence_MaxTime <= Transcendence_Time)
                        {
                            Transcendence_S_EffCheck = true;
                            Transcendence_S_Eff.SetActive(true);
                            Transcendence_S_ui.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        }

                        // ---- 3) 쿨타임 진행 ----
                        Transcendence_Time += Time.deltaTime;

                        // ---- 4) UI 표시 ----
                        Transcendence_S_ui.transform.GetChild(0).GetChild(1).GetComponent<Image>()
                            .fillAmount = 1f - (Transcendence_Time / Transcendence_MaxTime);
                        break;
                    #endregion
                }
            }
        }
        // The inventory opens and pauses time, unless the tutorial object is active.
        if (Input.GetKeyDown(KeyCode.I) && !TutorialManager.Instance.gameObject.activeSelf)
        {
            inven.SetActive(true);
            Time.timeScale = 0;
        }

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            zeroPressCount += 1;
            if (zeroPressCount > 1)
            {
                LoadingSceneManager.LoadScene("Ingame");
                Time.timeScale = 1;
            }

        }

        // The store timer runs only outside waves and cutscenes, while the store is closed and the
        // camera is not moving. It counts scaled seconds while no monsters are alive and none are
        // left to spawn. Any blocking condition resets it to 0.
        if (!wavestart && !cutstart)
        {
            if (!storemanager.Instance.gameObject.activeSelf && !Camera.main.GetComponent<CameraManager>().cameraGo)
            {

                if (NowSpawnmobs.Count <= 0 && nowmobmaxcount <= 0)
                {
                    notstoretime += Time.deltaTime;
                }


                if (notstoretime > 3)
                {
                    // storeonCheck blocks a second storeOn for the same break; the timer still
                    // resets to 0.
                    if (storeonCheck == false)
                    {
                        storeOn();
                    }
                    notstoretime = 0;
                    return;
                }

            }
            else
            {
                notstoretime = 0;
            }
        }

    }







    /// <summary>
    /// Small wrappers that UI events can call to show or hide an object, with or without pausing
    /// time.
    /// </summary>
    public void ActivateObject(GameObject target)
    {
        target.SetActive(true);
    }



    public void ActivateObjectTimeScaleZero(GameObject target)
    {
        target.SetActive(true);

        Time.timeScale = 0;


    }
    public void DeactivateObject(GameObject target)
    {
        target.SetActive(false);


    }

    public void DeactivateObjectTimeScaleOne(GameObject target)
    {
        target.SetActive(false);
        Time.timeScale = 1;

    }

    public GameObject ClearUI;









    public GameObject GameClearUI;
    public bool cutstart;
    public bool bossKill;




    /// <summary>
    /// Event-mode runs show their own game-over screen and record the game over on StartManager;
    /// both screens pause time.
    /// </summary>
    public void GameOver()
    {
        
        if (!StartManager.Instance.eventmod)
        {
            GameoverUI.SetActive(true);
        }
        else 
        {
            GameoverUI_event.SetActive(true);
            StartManager.Instance.gameovercheck = true;
        }
        

        Time.timeScale = 0;
    }

    public void GameClear()
    {
        GameClearUI.SetActive(true);


        Time.timeScale = 0;
    }

    public GameObject GameoverUI;
    /// <summary>
    /// Scene changes restore timeScale to 1, because many screens leave the game paused.
    /// </summary>
    public void MainGo()
    {
        LoadingSceneManager.LoadScene("Main");
        Time.timeScale = 1;
    }

    public void Retry()
    {
        LoadingSceneManager.LoadScene("Ingame");
        Time.timeScale = 1;
    }



    /// <summary>
    /// Resumes time only when neither the store nor the unit board is open; otherwise it keeps time
    /// paused at 0.
    /// </summary>
    public void Timestart()
    {
        Time.timeScale = storemanager.Instance.gameObject.activeSelf == true ? 0 :
                         Unit_Board.Instance.gameObject.activeSelf == true ? 0 : 1;
    }

    public void restarttime()
    {
        Time.timeScale = 1;
    }









    /// <summary>
    /// Risk values that storeOn zeroes before the boss wave. fog_C_Check is the chance threshold
    /// mobSpawn uses for attaching fog to a monster.
    /// </summary>
    public float Time_C_Check;
    public float fog_C_Check;

    public float rush_C_Check;


    public float Allwavecount;
    /// <summary>
    /// Monsters of the current wave still to be spawned; Wave sets it to the full count and lowers
    /// it after each spawn.
    /// </summary>
    private int nowmobmaxcount;


    /// <summary>
    /// Creates one monster at the spawner's root facing -135 degrees, picks a random spawn child as
    /// its destination (child 4 for a boss), applies risk-scaled stats, attaches its effects, and
    /// then walks normal monsters to the destination or places a boss there directly. The mob
    /// argument is replaced by the new instance.
    /// </summary>
    public void mobSpawn(GameObject mob, mobstate nowmob, bool bossstage)
    {
        // Random.Range with int arguments can pick any child; the boss branch needs spawnpos to
        // have at least five children.
        Vector3 spawnPosition = spawnpos.GetChild(Random.Range(0, spawnpos.childCount)).position;

        if (bossstage == true)
            spawnPosition = spawnpos.GetChild(4).position;


        mob = Instantiate(nowmob.prefab, spawnpos.position, Quaternion.Euler(0, -135f, 0));
        NowSpawnmobs.Add(mob);
        // Drawn in [0, 1] and compared with fog_C_Check below. Bosses set it to 0, so a boss
        // always gets fog whenever fog_C_Check is positive.
        float fogPer = Random.value;

        if (bossstage)
        {
            mob.GetComponent<monster>().boss = true;
            fogPer = 0;

        }
        else
        {
            // Normal monsters get a random death clip with pitch between 2 and 3, so repeated
            // deaths sound different.
            mob.GetComponent<AudioSource>().clip = monsterDieAU[Random.Range(0, monsterDieAU.Length)];
            mob.GetComponent<AudioSource>().pitch = Random.Range(2f, 3f);
        }


        Vector3 direction = (spawnPosition - mob.transform.position).normalized;
        mob.transform.rotation = Quaternion.LookRotation(direction);
        // The monster stays stopped until its walk-in tween completes.
        mob.GetComponent<monster>().stop = true;
        mob.GetComponent<monster>().Default_state.hp = nowmob.hp;
        // Hp is the sheet value times 1 + HP_C; 1000 hp with HP_C 0.2 becomes 1200. Boss rush then
        // replaces a boss's hp with 80000.
        mob.GetComponent<monster>().Default_state.hp += (mob.GetComponent<monster>().Default_state.hp * HP_C);


        if (bossrush && bossstage)
        {
            mob.GetComponent<monster>().Default_state.hp = 80000f;
        }

        // Enum.Parse throws if a sheet string is not a targetstate name, which would stop this
        // spawn partway.
        mob.GetComponent<monster>().T_state = (targetstate)System.Enum.Parse(typeof(targetstate), nowmob.T_state);


        mob.GetComponent<monster>().A_state = (targetstate)System.Enum.Parse(typeof(targetstate), nowmob.A_state);
        mob.GetComponent<monster>().Default_state.speed = nowmob.speed;
        // Speed scales the same way, by 1 + Fast_C. The walk-in tween below uses the sheet speed,
        // not this scaled one.
        mob.GetComponent<monster>().Default_state.speed += (mob.GetComponent<monster>().Default_state.speed * Fast_C);
        mob.GetComponent<monster>().Default_state.attackdamage = nowmob.attackdamage;
        mob.GetComponent<monster>().Default_state.attackcool = nowmob.attackcool;
        mob.GetComponent<monster>().Default_state.dis = nowmob.dis;
        float scale = nowmob.scale;
        mob.transform.localScale = new Vector3(scale, scale, scale);
        // Statesetting runs after every Default_state field is filled, and HP is copied from the
        // resulting Now_state, so this order must be kept.
        mob.GetComponent<monster>().Statesetting();
        mob.GetComponent<monster>().anim = mob.transform.GetChild(0).GetComponent<Animator>();
        mob.GetComponent<monster>().anim.SetBool("Run", true);
        mob.GetComponent<monster>().HP = mob.GetComponent<monster>().Now_state.hp;


        if (fog_C_Check > 0)
        {
            if (fogPer < fog_C_Check)
            {
                GameObject fog = Instantiate(fog_C_pre, mob.transform.position, Quaternion.identity);
                fog.transform.SetParent(mob.transform);
            }

        }


        // A boss takes over the shared boss hp bar and shows its localized name from "MyTable".
        if (bossstage)
        {
            HPbar_Boss.transform.parent.gameObject.SetActive(true);
            mob.GetComponent<Boss>().bar = HPbar_Boss;
            bossname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", mob.GetComponent<Boss>().Name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
        }


        // The red ring sits 0.2 units above the monster's origin, is scaled like the monster, and
        // is kept on the monster as ring.
        GameObject ring = Instantiate(redring, mob.transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity);
        ring.transform.localScale = mob.transform.localScale;
        ring.transform.SetParent(mob.transform);
        mob.GetComponent<monster>().ring = ring;
        GameObject shild = Instantiate(shildeff, mob.transform.position + Vector3.up, Quaternion.identity);
        shild.transform.SetParent(mob.transform);
        GameObject Fainting = Instantiate(fainting_star, mob.transform.position, Quaternion.identity);
        // The fainting star goes half a unit above the "Bip001 Head" bone when one exists, and on
        // the root otherwise. It starts hidden.
        Transform head = FindChildByName(mob.transform, "Bip001 Head");
        if (head != null)
        {
            Fainting.transform.SetParent(head);
            Fainting.transform.position = Fainting.transform.parent.position + new Vector3(0, 0.5f, 0);
        }
        else
        {
            Fainting.transform.SetParent(mob.transform);
        }

        Fainting.SetActive(false);

        mob.GetComponent<monster>().Fainting_Star = Fainting;
        mob.GetComponent<monster>().shildeff = shild;

        if (!bossstage)
        {
            // The walk-in takes 1.5 - 0.1 * speed seconds at linear ease, so sheet speed 5 arrives
            // in 1 second; the monster then turns to -135 degrees and starts acting.
            mob.transform.DOMove(spawnPosition, 1.5f - (nowmob.speed * 0.1f)).OnComplete(() =>
            {
                
                mob.transform.DORotateQuaternion(Quaternion.Euler(0, -135f, 0), 0.5f);
                mob.GetComponent<monster>().stop = false;

            }).SetEase(Ease.Linear);
        }
        else
            mob.transform.position = spawnPosition;

    }
    /// <summary>
    /// Depth-first search that tests each child's name before descending into it, so the first
    /// match in child order wins. The parent itself is never tested, and null means no descendant
    /// has that name.
    /// </summary>
    private Transform FindChildByName(Transform parent, string childName)
    {
        foreach (Transform child in parent)
        {
            if (child.name == childName)
            {
                return child;
            }

            Transform result = FindChildByName(child, childName);
            if (result != null)
                return result;
        }
        return null;
    }
}
