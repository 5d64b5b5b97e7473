/*
 * Each row of the curse sheet carries only a Name and an Ex string; Risk adds the image.
 */
using System;
using System.Collections.Generic;
using ExcelImporter;
using UnityEngine;

// Curse sheet imported from Excel.
[ExcelAsset]
public class RiskSO : ScriptableObject
{
    public List<Row> Sheet1;

    [Serializable]
    public class Row
    {
        public string Name;
        public string Ex;
    }
}
