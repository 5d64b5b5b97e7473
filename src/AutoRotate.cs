using DG.Tweening;
using UnityEngine;

// Turns the unit preview around its y axis forever, once every 10 s, on unscaled time (the shop runs at timeScale 0).
public class AutoRotate : MonoBehaviour
{
    // exui restarts it whenever it shows a unit.
    public Tween tween;

    private void Awake()
    {
        tween = transform.DORotate(new Vector3(0, 360, 0), 10f, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);
    }

    private void OnDestroy()
    {
        tween.Kill();
    }
}
