/*
 * One frame after being enabled, forces a canvas update and toggles the parent's Canvas off and on
 * to rebuild it; the parent must have a Canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFix : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(FixNextFrame());
    }

    IEnumerator FixNextFrame()
    {
        yield return null;
        Canvas.ForceUpdateCanvases();
        Canvas canvas = transform.parent.GetComponent<Canvas>();
        canvas.enabled = false;
        canvas.enabled = true;
        Canvas.ForceUpdateCanvases();
    }
}
