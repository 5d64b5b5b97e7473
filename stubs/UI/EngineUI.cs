// Stand-in driver calls for the UI: clicks, pointer events, selection and string tables.
using System;
using DamageNumbersPro;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        // The selection when no EventSystem is enabled.
        static GameObject directSelection;

        // Clicks as a user does, when the button is active and interactable; returns whether it clicked.
        public static bool Click(Button button)
        {
            if (button == null || !button.IsActive() || !button.IsInteractable()) return false;
            var es = EventSystem.current;
            if (es != null) es.SetSelectedGameObject(button.gameObject, Pointer(button.gameObject));
            button.onClick.Invoke();
            return true;
        }

        public static void PointerEnter(GameObject go) { EventSystem.Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(Pointer(go))); }
        public static void PointerExit(GameObject go) { EventSystem.Send<IPointerExitHandler>(go, h => h.OnPointerExit(Pointer(go))); }
        public static void PointerDown(GameObject go) { EventSystem.Send<IPointerDownHandler>(go, h => h.OnPointerDown(Pointer(go))); }
        public static void PointerUp(GameObject go) { EventSystem.Send<IPointerUpHandler>(go, h => h.OnPointerUp(Pointer(go))); }

        // Selects through the current EventSystem, or directly when none is enabled; null deselects.
        public static void Select(GameObject go)
        {
            var es = EventSystem.current;
            if (es != null) { es.SetSelectedGameObject(go); return; }
            if (go == directSelection) return;
            var data = new BaseEventData(null);
            EventSystem.Send<IDeselectHandler>(directSelection, h => h.OnDeselect(data));
            directSelection = go;
            EventSystem.Send<ISelectHandler>(go, h => h.OnSelect(data));
        }

        public static void Deselect() { Select(null); }

        // Adds or replaces one entry of a string table for one locale (by code, e.g. "en").
        public static void AddString(string table, string key, string localeCode, string value)
        {
            var locale = LocalizationSettings.AvailableLocales.GetLocale(localeCode);
            if (locale == null) throw new ArgumentException("Unknown locale code: " + localeCode);
            LocalizationSettings.StringDatabase.GetTable(table, locale).AddEntry(key, value);
        }

        // The pointer sits on the object's screen position.
        static PointerEventData Pointer(GameObject go)
        {
            return new PointerEventData(EventSystem.current) { position = go.transform.position };
        }

        static partial void ResetUI()
        {
            EventSystem.ResetState();
            directSelection = null;
            DamageNumber.Spawned.Clear();
        }

        static partial void ResetLocalization() { LocalizationSettings.ResetState(); }
    }
}
