/*
 * Holds the unit sheet as a ScriptableObject asset, with one serializable Row per unit in Sheet1.
 * Team and Job come in as enum values, while Rare stays plain text here, unlike the rare enum that
 * Unitstate keeps.
 */
using System;
using System.Collections.Generic;
using ExcelImporter;
using UnityEngine;

// Unit sheet imported from Excel; UnitManager copies each row onto its Unitystate entry.
[ExcelAsset]
public class Unitdata : ScriptableObject
{
    public List<Row> Sheet1;

    [Serializable]
    public class Row
    {
        public string name;
        public string ex;
        public float attackpower;
        public float attackspeed;
        public float mana;
        public float criper;
        public float cridamage;
        public float dis;
        public string PassiveName;
        public string PassiveEx;
        public string ActiveName;
        public string ActiveEx;
        public string ActiveEx_2;
        public string ActiveEx_3;
        public string Rare;
        public team team;
        public Job Job;
    }
}
