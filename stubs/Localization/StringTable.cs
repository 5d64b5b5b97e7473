// Stand-in for UnityEngine.Localization.Tables: a string table of one locale and its entries.
using System.Collections.Generic;

namespace UnityEngine.Localization.Tables
{
    public class StringTableEntry
    {
        public StringTableEntry(string key, string value) { Key = key; Value = value; }
        public string Key { get; }
        public string Value { get; set; }

        // Arguments are only format arguments; plain entries come back as they are.
        public string GetLocalizedString(params object[] args) { return Value; }
    }

    public class StringTable
    {
        readonly Dictionary<string, StringTableEntry> entries = new Dictionary<string, StringTableEntry>();

        public ICollection<StringTableEntry> Values { get { return entries.Values; } }

        public StringTableEntry GetEntry(string key)
        {
            StringTableEntry e;
            return entries.TryGetValue(key, out e) ? e : null;
        }

        public StringTableEntry AddEntry(string key, string value)
        {
            var e = GetEntry(key);
            if (e == null) entries[key] = e = new StringTableEntry(key, value);
            else e.Value = value;
            return e;
        }
    }
}
