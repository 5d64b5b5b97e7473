using DG.Tweening;
using UnityEngine;

// Scene BGM player. The AudioSource on this object is the UI click sound; bgmSource plays the music.
// Fades use unscaled time, since the shop and cutscenes run at timeScale 0.
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }

    public AudioSource bgmSource;
    // The fade-out started by SoundZero; skipping a cutscene kills it.
    public Tween bgmzerotween;
    Tween bgmtween;

    private void Awake()
    {
        Instance = this;
    }

    // Fades the current music out over fadeTime, swaps to clip, then fades it in over fadeTime (0 switches at once).
    public void ChangeBGM(AudioClip clip, float fadeTime)
    {
        bgmzerotween.Kill();
        bgmtween.Kill();
        bgmtween = Fade(0, fadeTime).OnComplete(() =>
        {
            bgmSource.clip = clip;
            bgmSource.Play();
            bgmtween = Fade(1, fadeTime);
        });
    }

    // Fades the music to silence (before cutscenes).
    public void SoundZero()
    {
        bgmtween.Kill();
        bgmzerotween.Kill();
        bgmzerotween = Fade(0, 1f);
    }

    Tween Fade(float volume, float time)
    {
        return DOTween.To(() => bgmSource.volume, v => bgmSource.volume = v, volume, time).SetUpdate(true);
    }
}
