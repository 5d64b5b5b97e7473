using System;
using System.Collections.Generic;
using ExcelImporter;
using UnityEngine;

// Wave sheet imported from Excel: mobs per wave, five rows a stage.
[ExcelAsset]
public class WaveData : ScriptableObject
{
    public List<Row> Sheet1;

    [Serializable]
    public class Row
    {
        public int WaveCount;
    }
}
