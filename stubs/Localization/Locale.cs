// Stand-in for UnityEngine.Localization: Locale and LocaleIdentifier.
namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code) { Code = code; }
        public string Code { get; }
        public override string ToString() { return Code; }
    }

    public class Locale
    {
        /// <summary>
        /// Unity's Locale is a ScriptableObject asset, while this stub is a plain class built with
        /// new.
        /// </summary>
        public Locale(string code, string name) { Identifier = new LocaleIdentifier(code); LocaleName = name; }
        public LocaleIdentifier Identifier { get; }
        public string LocaleName { get; set; }
        public override string ToString() { return LocaleName; }
    }
}
