// Stand-in for Febucci Text Animator for TMP: the animator component, plain state (tags are not parsed).
using UnityEngine;

namespace Febucci.UI.Core
{
    public abstract class TAnimCore : MonoBehaviour
    {
        public bool allLettersShown { get; protected set; }

        public void ShowAllCharacters(bool skipAppearanceEffects) { allLettersShown = true; }
    }
}

namespace Febucci.UI
{
    public class TextAnimator_TMP : Core.TAnimCore { }
}

// Namespaces the files import without using any of their types.
namespace Febucci.TextAnimatorForTMP { internal static class NamespaceMarker { } }
namespace Febucci.TextAnimatorForTMP.Internal { internal static class NamespaceMarker { } }
