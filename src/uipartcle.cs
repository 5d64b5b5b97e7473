/*
 * Leaves a trail of pooled UI Image particles behind this object's RectTransform as it moves.
 * Update measures how far anchoredPosition has moved since the last emission, and once that
 * reaches minDistance with no cooldown pending, it emits a random burst. Each particle comes from
 * the queue, or is instantiated when the queue is empty, and is parented to spawnParent. DOTween
 * then drifts, scales and fades it, and the fade's completion hands it back to the pool. _inUse
 * tracks live particles so Release ignores repeats and OnDisable can reclaim them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class uipartcle : MonoBehaviour
{
    // ======= Spawn =======
    [Header("Spawn")]
    [SerializeField] private Image particlePrefab;      // ensure RectTransform
    [SerializeField] private RectTransform spawnParent; // null -> parent Canvas, else self
    /// <summary>
    /// Zero or less turns the cooldown off, so emission then depends only on minDistance.
    /// </summary>
    [SerializeField] private float emitCooldown = 0f;

    [SerializeField] private float minDistance = 12f;
    [SerializeField] private int burstMin = 1;
    /// <summary>
    /// Inclusive: Update adds one because integer Random.Range excludes its max, so 1 and 3 yield
    /// 1, 2 or 3.
    /// </summary>
    [SerializeField] private int burstMax = 3;

    // ======= Motion =======
    [Header("Motion")]
    [SerializeField] private Vector2 driftDistance = new Vector2(60, 60);
    [SerializeField] private float rise = 20f;
    [SerializeField] private float lifeMin = 0.35f, lifeMax = 0.6f;
    /// <summary>
    /// Like endScale and startAlpha, x and y are the min and max of a random pick, not axes.
    /// </summary>
    [SerializeField] private Vector2 startScale = new Vector2(0.4f, 0.4f);
    [SerializeField] private Vector2 endScale = new Vector2(1f, 1f);
    [SerializeField] private Vector2 startAlpha = new Vector2(0.85f, 1f);

    [Header("Style (Optional)")]
    [SerializeField] private Gradient colorOverLife;
    [SerializeField] private bool unscaledTime = true;

    private readonly Queue<Image> _pool = new Queue<Image>(64);
    private readonly HashSet<Image> _inUse = new HashSet<Image>();
    private RectTransform _rt;

    private Vector2 _lastEmitPos;
    private float _cooldownLeft;

    void Awake()
    {
        _rt = GetComponent<RectTransform>();
        if (spawnParent == null)
        {
            var canvas = GetComponentInParent<Canvas>();
            spawnParent = canvas ? canvas.transform as RectTransform : transform as RectTransform;
        }
        // Setting the baseline to the current position means the first frame emits nothing.
        _lastEmitPos = _rt.anchoredPosition;
    }

    void OnEnable()
    {
        _lastEmitPos = _rt.anchoredPosition;
        _cooldownLeft = 0;
    }

    void Update()
    {
        float dt = unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        // The timer counts down only while a cooldown is configured.
        if (emitCooldown > 0f && _cooldownLeft > 0f) _cooldownLeft -= dt;

        Vector2 pos = _rt.anchoredPosition;
        float dist = Vector2.Distance(pos, _lastEmitPos);
        // For example, with minDistance 12, a move from (0,0) to (9,9) covers about 12.7 and
        // emits.
        if (dist >= minDistance && _cooldownLeft <= 0f)
        {
            int burst = Random.Range(burstMin, burstMax + 1);
            for (int i = 0; i < burst; i++) EmitAt(pos);
            // The baseline moves only on emission, so slow motion accumulates until it crosses the
            // threshold.
            _lastEmitPos = pos;
            if (emitCooldown > 0f) _cooldownLeft = emitCooldown;
        }
    }

    void EmitAt(Vector2 anchoredPos)
    {
        var p = Get();
        var t = p.rectTransform;

        // put in spawn layer
        t.SetParent(spawnParent, false);
        t.anchoredPosition = anchoredPos;

        // random start
        t.localScale = Vector3.one * Random.Range(startScale.x, startScale.y);
        Color c0 = p.color;
        // Only the gradient's start colour is used, and its alpha is replaced by the random
        // startA.
        if (colorOverLife != null && colorOverLife.colorKeys.Length > 0)
            c0 = colorOverLife.Evaluate(0f);
        float startA = Random.Range(startAlpha.x, startAlpha.y);
        p.color = new Color(c0.r, c0.g, c0.b, startA);

        // drift
        Vector2 drift = new Vector2(
            Random.Range(-driftDistance.x, driftDistance.x),
            Random.Range(0f, driftDistance.y)
        );
        // 叠加向上 rise
        drift += new Vector2(0, rise);

        float life = Random.Range(lifeMin, lifeMax);

        // The target sits rise to rise+driftDistance.y above the start, 20 to 80 with the
        // defaults.
        var tween1 = t.DOAnchorPos(anchoredPos + drift, life).SetEase(Ease.OutQuad);
        var tween2 = t.DOScale(Random.Range(endScale.x, endScale.y), life).SetEase(Ease.OutCubic);
        var tween3 = p.DOFade(0f, life).SetEase(Ease.InQuad);

        if (unscaledTime)
        {
            tween1.SetUpdate(true);
            tween2.SetUpdate(true);
            tween3.SetUpdate(true);
        }

        // Only the fade triggers Release, which then kills the other two tweens.
        tween3.onComplete += () => Release(p);
    }

    Image Get()
    {
        Image p = null;
        if (_pool.Count > 0)
        {
            p = _pool.Dequeue();
            p.gameObject.SetActive(true);
        }
        else
        {

            p = Instantiate(particlePrefab);

            // 增大容量：tweener 2000，sequence 200
            DOTween.SetTweensCapacity(2000, 200);
        }
        _inUse.Add(p);
        // Killing without completion drops callbacks left from an earlier use, so an old
        // onComplete cannot release a reused particle.
        p.DOKill(false);
        p.rectTransform.DOKill(false);
        return p;
    }

    void Release(Image p)
    {
        // Repeat calls return here, for example after OnDisable has already pooled the particle.
        if (!_inUse.Contains(p)) return;
        _inUse.Remove(p);

        // 彻底切断旧 tween
        p.DOKill(false);
        p.rectTransform.DOKill(false);

        // reset
        var c = p.color; c.a = 0f; p.color = c;
        p.gameObject.SetActive(false);
        // 放回池
        p.rectTransform.SetParent(spawnParent, false);
        _pool.Enqueue(p);
    }

    void OnDisable()
    {
        foreach (var p in _inUse)
        {
            // Destroyed Unity objects compare equal to null and are skipped.
            if (p == null) continue;
            p.DOKill(false);
            p.rectTransform.DOKill(false);
            p.gameObject.SetActive(false);
            _pool.Enqueue(p);
        }
        _inUse.Clear();
    }
}
