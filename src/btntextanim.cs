/*
 * On pointer enter, wraps the label in bouneceone tags for Text Animator and shows all characters
 * again so the effect plays.
 */
using Febucci.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class btntextanim : MonoBehaviour, IPointerEnterHandler
{
    public TextAnimator_TMP tmpanim;
    public void OnPointerEnter(PointerEventData eventData)
    {

        string label = tmpanim.GetComponent<TextMeshProUGUI>().text;
        tmpanim.GetComponent<TextMeshProUGUI>().text = "{bouneceone}" + label + "{/bouneceone}";
        tmpanim.ShowAllCharacters(true);
    }
}
