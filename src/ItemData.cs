using System;
using System.Collections.Generic;
using ExcelImporter;
using UnityEngine;

// Item sheet imported from Excel; Rare and situation hold enum member names.
[ExcelAsset]
public class ItemData : ScriptableObject
{
    public List<Row> Sheet1;

    [Serializable]
    public class Row
    {
        public string Name;
        public string Ex;
        public string Rare;
        public string situation;
    }
}
