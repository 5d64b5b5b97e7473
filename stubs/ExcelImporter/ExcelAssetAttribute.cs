// Stand-in for the ExcelImporter editor package: only the marker attribute (the import runs in the Unity editor).
using System;

namespace ExcelImporter
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExcelAssetAttribute : Attribute { }
}
