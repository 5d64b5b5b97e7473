// Stand-in for UnityEngine.Localization.Settings: the project's locales (ProjectSettings/Locales.txt) and its string tables.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Settings
{
    public enum FallbackBehavior { UseProjectSettings, DontUseFallback, UseFallback }

    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
        public Locale GetLocale(string code) { return Locales.Find(l => l.Identifier.Code == code); }
    }

    public class LocalizedStringDatabase
    {
        readonly Dictionary<string, StringTable> tables = new Dictionary<string, StringTable>();

        // Every table name exists for every locale; a table starts empty.
        public StringTable GetTable(string tableReference, Locale locale = null)
        {
            locale = locale ?? LocalizationSettings.SelectedLocale;
            if (locale == null) return null;
            string id = tableReference + "\n" + locale.Identifier.Code;
            StringTable t;
            if (!tables.TryGetValue(id, out t)) tables[id] = t = new StringTable();
            return t;
        }

        // An entry the table lacks comes back as its key.
        public string GetLocalizedString(string tableReference, string tableEntryReference, Locale locale = null,
            FallbackBehavior fallbackBehavior = FallbackBehavior.UseProjectSettings, params object[] arguments)
        {
            // The fallbackBehavior argument is ignored here, so no fallback locale is tried, while
            // Unity can look the entry up in fallback locales.
            var table = GetTable(tableReference, locale);
            var entry = table != null && tableEntryReference != null ? table.GetEntry(tableEntryReference) : null;
            return entry != null ? entry.GetLocalizedString(arguments) : tableEntryReference;
        }
    }

    public class LocalizationSettings
    {
        static LocalesProvider locales;
        static Locale selected;
        static LocalizedStringDatabase database;

        // Loaded at first use from the settings file copied next to the assembly: "code name" a line.
        public static LocalesProvider AvailableLocales
        {
            get
            {
                if (locales != null) return locales;
                locales = new LocalesProvider();
                foreach (var line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Locales.txt")))
                {
                    var s = line.Trim();
                    int sp = s.IndexOf(' ');
                    if (sp > 0) locales.Locales.Add(new Locale(s.Substring(0, sp), s.Substring(sp + 1).Trim()));
                }
                return locales;
            }
        }

        // Defaults to the first locale.
        public static Locale SelectedLocale
        {
            get
            {
                // Unity picks the startup locale through its locale selectors, such as the system
                // language, while this stub simply takes the first listed locale.
                if (selected == null && AvailableLocales.Locales.Count > 0) selected = AvailableLocales.Locales[0];
                return selected;
            }
            // Setting the locale raises no change event here, unlike Unity's
            // SelectedLocaleChanged.
            set { selected = value; }
        }

        public static LocalizedStringDatabase StringDatabase
        {
            get { return database ?? (database = new LocalizedStringDatabase()); }
        }

        internal static void ResetState() { selected = null; database = null; }
    }
}
