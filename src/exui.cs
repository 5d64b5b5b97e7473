/*
 * Fills a unit information panel from a Unitstate: portrait, rarity tints, a 3D preview model,
 * localized name, job, team and descriptions, stats, level stars, range ring, team and job icons,
 * sell price and equip buttons. setting is the entry point and calls starSet near its end. setting
 * only writes fields, so anything a branch skips keeps the value from the previous unit shown.
 * Every text is looked up in the MyTable string table for the locale at index
 * EscManager.Instance.localcount. Some references, such as tle, back, RawIcon, oneguri, Backicon,
 * Icon and UN_eq, are optional and null-checked, while the rest must be assigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using MagicaCloth2;
using DG.Tweening;

public class exui : MonoBehaviour
{
    public GameObject RawIcon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI job;
    public TextMeshProUGUI team;
    public TextMeshProUGUI attackpower;
    public TextMeshProUGUI attackspeed;
    public TextMeshProUGUI mana;
    public TextMeshProUGUI criper;
    public TextMeshProUGUI cridamage;
    public TextMeshProUGUI playerbletext;
    public TextMeshProUGUI passivename;
    public TextMeshProUGUI passiveex;
    public TextMeshProUGUI skillname;
    public TextMeshProUGUI skillex;
    public Image Teamimg;
    public Image Jobimg;
    public Image icon;
    public GameObject dis;
    /// <summary>
    /// Marks a panel that shows a sell price; when true, setting writes sellprice, which must then
    /// be assigned.
    /// </summary>
    public bool boardpan;
    public TextMeshProUGUI sellprice;
    public GameObject UN_eq;
    public GameObject EQBtn;
    public GameObject disUI;
    /// <summary>
    /// Parent of the level star images; starSet recolors every child and needs at least Lv + 1 of
    /// them.
    /// </summary>
    public GameObject star;
    /// <summary>
    /// Star tints for levels 0, 1 and 2, in that order.
    /// </summary>
    public Color one;
    public Color two;
    public Color three;
    public Image Backicon;
    public Image Icon;
    public Image tle;
    public Image back;
    public TextMeshProUGUI oneguri;
    /// <summary>
    /// Hides and tints every star, then turns on the first Lv + 1, so level 2 shows three stars in
    /// color three. A level outside 0 to 2 keeps each star's previous tint.
    /// </summary>
    public void starSet(Unitstate thisUnit)
    {
        for (int i = 0; i < star.transform.childCount; i++)
        {
           
            star.transform.GetChild(i).gameObject.SetActive(false);

            switch (thisUnit.Lv)
            {
                case 0:
                    star.transform.GetChild(i).GetComponent<Image>().color = one;
                    break;
                case 1:
                    star.transform.GetChild(i).GetComponent<Image>().color = two;
                    break;
                case 2:
                    star.transform.GetChild(i).GetComponent<Image>().color = three;
                    break;
            }



        }

        // Runs after the hide pass, so stars from a higher previous level do not stay visible.
        for (int i = 0; i < thisUnit.Lv + 1; i++)
        {
            star.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Writes the panel for unit. When thisboard is true the stats come from unitpre's current
    /// state, so unitpre must be non-null then; otherwise they are computed from unit's base values
    /// and level.
    /// </summary>
    public void setting(Unitstate unit, bool thisboard = false, Unit unitpre = null)
    {
        icon.sprite = unit.img;


        // Rarity sets title and background tints; a rarity not listed here, such as 보스, leaves the
        // colors from the previous call.
        if (tle != null && back != null)
        {
            switch (unit.rare)
            {
                case rare.일반:
                    tle.color = GameManager.Instance.ColorHex("#FFFFFF");
                    back.color = GameManager.Instance.ColorHex("#D9D9D9");
                    break;
                case rare.희귀:
                    tle.color = GameManager.Instance.ColorHex("#00DAFF");
                    back.color = GameManager.Instance.ColorHex("#99D8D9");
                    break;
                case rare.전설:
                    tle.color = GameManager.Instance.ColorHex("#FF2F00");
                    back.color = GameManager.Instance.ColorHex("#FFF4C9");
                    break;
            }
        }
      
     



        if (RawIcon != null)
        {

            // Only the child named after the unit stays active; all others are hidden first so the
            // previous unit's model disappears.
            for (int i = 0; i < RawIcon.transform.childCount; i++)
            {
                RawIcon.transform.GetChild(i).gameObject.SetActive(false);
            }
            // Resets to a fixed starting angle before restarting the AutoRotate tween, so each new
            // unit begins its spin from the same pose.
            RawIcon.transform.localRotation = Quaternion.Euler(0, -128.131f, 0);
            RawIcon.GetComponent<AutoRotate>().tween.Restart();
            // Find needs a direct child whose name equals unit.name exactly; otherwise it returns
            // null and this line throws.
            RawIcon.transform.Find(unit.name).gameObject.SetActive(true);
        }


        // localcount must be a valid index into AvailableLocales.Locales or every lookup here
        // throws. The name and the ToString of the Job and team enums serve as keys, so MyTable
        // needs entries spelled exactly like those values.
        Name.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.name, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
        job.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.Job.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
        team.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.team.ToString(), LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
        if(oneguri != null)
        {
            // A range below 10 picks the 근거리 유닛 key and 10 or more picks 원거리 유닛; for example dis
            // 9.5 gives the first and dis 10 the second.
            if (unit.dis<10)
            {
                oneguri.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "근거리 유닛", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
            }
            else
            {
                oneguri.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "원거리 유닛", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
            }
        }

        if (thisboard == false)
        {
            // bonus is an extra multiple of the base. Base 10 gives 10 at level 0, 40 at level 1 and
            // 90 at level 2.
            int bonus = 0;
            // A level outside 0 to 2 keeps bonus at 0, so the base value is shown unchanged.
            switch (unit.Lv)
            {
                case 0:
                    bonus = 0;
                    break;
                case 1:
                    bonus = 3;
                    break;
                case 2:
                    bonus = 8;
                    break;
            }


            // The shown value is base times (1 + bonus); base 25 at level 2 becomes 25 + 25 * 8 =
            // 225.
            attackpower.text = (unit.attackpower + unit.attackpower * bonus).ToString();
            // Built as the attack speed value, the localized 초당 text, a literal 1, then the
            // localized 회공격 text, with no spaces added between the parts.
            attackspeed.text = unit.attackspeed.ToString() + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "초당", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) + 1.ToString() + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "회공격", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
            mana.text = unit.mana.ToString();
            criper.text = unit.criper.ToString();
            cridamage.text = unit.cridamage.ToString();
        }
        else
        {
            // Board units read Now_state values as they are, with no level bonus applied here.
            attackpower.text = unitpre.Now_state.attackdamage.ToString();
            attackspeed.text = unitpre.Now_state.attackcool.ToString() + LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "초당", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) + 1.ToString()+ LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "회공격", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
            mana.text = unitpre.Now_state.mana.ToString();
            criper.text = unitpre.Now_state.criper.ToString();
            cridamage.text = unitpre.Now_state.cridamage.ToString();

        }


        // Stars follow unit.Lv even when the stats came from unitpre.
        starSet(unit);
        // The range ring scales uniformly by dis / 10: dis 10 gives scale 1, dis 25 gives 2.5.
        disUI.transform.localScale = new Vector3(unit.dis * 0.1f, unit.dis * 0.1f, unit.dis * 0.1f);

        if (Backicon != null)
        {
            Backicon.sprite = unit.img;
        }

        if(Icon != null)
        {
            Icon.sprite = unit.img;
        }


        playerbletext.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.ex, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
        passivename.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.PassiveName, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
        passiveex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.PassiveEx, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
        // The unit named 작은 기사 gets fixed skill text when GameManager.Instance.Item_potty is true;
        // every other case uses the unit's own ActiveName and the level-matched description.
        if (unit.name != "작은 기사")
        {
            skillname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.ActiveName, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
            string activeEx = "";
            // Lv 0, 1 and 2 choose ActiveEx, ActiveEx_2 and ActiveEx_3 as the lookup key.
            switch (unit.Lv)
            {
                case 0:
                    activeEx = unit.ActiveEx;
                    break;
                case 1:
                    activeEx = unit.ActiveEx_2;
                    break;
                case 2:
                    activeEx = unit.ActiveEx_3;
                    break;
            }
            skillex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", activeEx, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); 
       

        }
        else if (GameManager.Instance.Item_potty == true)
        {
            // These literal texts are lookup keys, so MyTable needs entries with exactly the same
            // texts, including punctuation and the percentages.
            skillname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "일격필살", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]);
            string activeEx = "";
            switch (unit.Lv)
            {
                case 0:
                    activeEx = "작은기사가 주변을 여러번 베어내 500% 피해를 입힙니다.";
                    break;
                case 1:
                    activeEx = "작은기사가 주변을 여러번 베어내 1000% 피해를 입힙니다.";
                    break;
                case 2:
                    activeEx = "작은기사가 모든 적을 기절시키는 검기를 날린후 모든적을 단칼에 베어 2000% 피해를 입힙니다.";
                    break;
            }
            skillex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", activeEx, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
        }
        else
        {
            skillname.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", unit.ActiveName, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
            string activeEx = "";
            switch (unit.Lv)
            {
                case 0:
                    activeEx = unit.ActiveEx;
                    break;
                case 1:
                    activeEx = unit.ActiveEx_2;
                    break;
                case 2:
                    activeEx = unit.ActiveEx_3;
                    break;
            }
            skillex.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", activeEx, LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]); ;
        }




        // Team and job icons copy the sprite of the first child of the matching GameManager UI
        // object, which must carry an Image; an unlisted value keeps the previous sprite.
        switch (unit.team)
        {
            case global::team.저승:
                Teamimg.sprite = GameManager.Instance.The_afterlifeUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case global::team.던전:
                Teamimg.sprite = GameManager.Instance.DungeonUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case global::team.판타지:
                Teamimg.sprite = GameManager.Instance.FantasyUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case global::team.이계인:
                Teamimg.sprite = GameManager.Instance.OtherworldUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case global::team.연주자:
                Teamimg.sprite = GameManager.Instance.PerformerUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case global::team.함정:
                Teamimg.sprite = GameManager.Instance.TrapUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case global::team.황야:
                Teamimg.sprite = GameManager.Instance.WildernessUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case global::team.기사:
                Teamimg.sprite = GameManager.Instance.KnightUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case global::team.이상현상:
                Teamimg.sprite = GameManager.Instance.Anomalous_phenomenonUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;

        }

        switch (unit.Job)
        {
            case Job.저주:
                Jobimg.sprite = GameManager.Instance.CurseUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.상인:
                Jobimg.sprite = GameManager.Instance.MerchantUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.분쇄자:
                Jobimg.sprite = GameManager.Instance.CrusherUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.정비사:
                Jobimg.sprite = GameManager.Instance.MechanicUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.전사:
                Jobimg.sprite = GameManager.Instance.WarriorUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.속도광:
                Jobimg.sprite = GameManager.Instance.SpeedsterUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
            case Job.초월자:
                Jobimg.sprite = GameManager.Instance.TranscendenceUI.transform.GetChild(0).GetComponent<Image>().sprite;
                break;
        }

        // Bosses hide both icons; every other rarity shows them again, undoing a hide left from a
        // previous boss.
        if (unit.rare == rare.보스)
        {
            Teamimg.gameObject.SetActive(false);
            Jobimg.gameObject.SetActive(false);

        }
        else
        {
            Teamimg.gameObject.SetActive(true);
            Jobimg.gameObject.SetActive(true);

        }


        // The price depends only on rarity, and other rarities such as 보스 show 0. For 희귀 the text
        // reads the localized 판매 word, a space and 800G.
        if (boardpan == true)
        {
            float gold = 0;
            switch (unit.rare)
            {
                case rare.일반:
                    gold = 300;
                    break;
                case rare.희귀:
                    gold = 800;
                    break;
                case rare.전설:
                    gold = 2000;
                    break;
            }
            sellprice.text = LocalizationSettings.StringDatabase.GetLocalizedString("MyTable", "판매", LocalizationSettings.AvailableLocales.Locales[EscManager.Instance.localcount]) + " " + gold.ToString() + "G";
        }




        // Shows UN_eq for units already on the board and EQBtn otherwise; EQBtn is not
        // null-checked, so it must be assigned whenever UN_eq is.
        if (UN_eq != null)
        {
            UN_eq.SetActive(thisboard);
            EQBtn.SetActive(!thisboard);

        }

    }
}
