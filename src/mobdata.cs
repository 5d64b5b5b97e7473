using System;
using System.Collections.Generic;
using ExcelImporter;
using UnityEngine;

// Monster sheet imported from Excel; GameManager copies each row onto its mobs entry.
[ExcelAsset]
public class mobdata : ScriptableObject
{
    public List<Row> Sheet1;

    [Serializable]
    public class Row
    {
        public string name;
        public float hp;
        public float attackcool;
        public float attackdamage;
        public float speed;
        public float dis;
        public float scale;
        public string T_state;
        public string A_state;
    }
}
