/*
 * Shows a pick-one panel of unit offers and hands the chosen unit to the placement board. Each
 * time the panel is enabled, setting fills every Unitgetunitui slot with a random unit of the
 * given rarity, and no unit name appears twice. Clicking a slot records its unit and enables the
 * confirm button. selectgo then runs the Buy_Unit items on the chosen unit and opens the board in
 * placement mode.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Unitget : MonoBehaviour
{
    List<Unitstate> Unitgetstate = new List<Unitstate>();
    public Unitgetunitui[] UUU;
    public Button selectbtn;
    public Unitstate GetUnit;
    GameObject selecteff;

    public void selectunit()
    {
        // This reads the UI object that EventSystem has selected, so it must be called from a
        // click on a Unitgetunitui slot.
        GetUnit = EventSystem.current.currentSelectedGameObject.GetComponent<Unitgetunitui>().thisunit;

        selectbtn.interactable = true;

        if (selecteff != null)
        {
            selecteff.SetActive(false);
        }

        selecteff = EventSystem.current.currentSelectedGameObject.GetComponent<Unitgetunitui>().selecteff;
        selecteff.SetActive(true);
    }

    public void selectgo()
    {
        gameObject.SetActive(false);

        // Items with the Buy_Unit situation receive this unit before the board shows it. GetUnit
        // is set only by selectunit, and the confirm button stays disabled until then.
        Unitstate thisUnit = GetUnit.DeepCopy();

        storemanager.Instance.Unit_board.SetActive(true);

        foreach (item item in ItemManager.Instance.haveitems)
        {
            if (item.situation == situation.Buy_Unit)
            {
                ItemManager.Instance.itemPower(item, situation.Buy_Unit,null, null, 0, thisUnit);
            }
        }
        storemanager.Instance.itemUI.SetActive(false);

        Unit_Board.Instance.select_unitUI = storemanager.Instance.Unit_board.GetComponent<Unit_Board>().Setting(thisUnit, false, null);

        Unit_Board.Instance.EQStart();

        Unit_Board.Instance.dark.SetActive(true);

        Unit_Board.Instance.batch.SetActive(true); 
    }

    private void OnEnable()
    {
        // Each showing rolls a fresh offer.
        StartCoroutine(setco());
    }

    public IEnumerator setco()
    {
        // The wait uses real time, so it still completes when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.01f);
        setting(rare.희귀);
    }

    public void setting (rare newrere)
    {
        if (selecteff != null)
        {
            selecteff.SetActive(false);
        }

        selectbtn.interactable = false;

        // Needs at least one unit of the rarity, or the random index throws. Needs at least
        // UUU.Length distinct names, or the retry loop below never ends.
        List<Unitstate> candidates = new List<Unitstate>();

        Unitgetstate.Clear();

        for (int i = 0; i < UUU.Length; i++)
        {
            foreach (Unitstate unitstate in UnitManager.Instance.Unitystate)
            {
                if (newrere == unitstate.rare)
                {
                    candidates.Add(unitstate);
                }
            }

            Unitstate ransUnit = candidates[UnityEngine.Random.Range(0, candidates.Count)].DeepCopy();

            // This redraws until the name differs from every slot already filled, so no two slots
            // show the same unit.
            while (Unitgetstate.Find(obj => obj.name == ransUnit.name) != null)
            {
                ransUnit = candidates[UnityEngine.Random.Range(0, candidates.Count)].DeepCopy();
            }

            Unitgetstate.Add(ransUnit);

            UUU[i].thisunit = ransUnit;

            UUU[i].setting();
        }
    }
}
