/*
 * Checks a PlayableDirector's timeline before anything plays: every output track must be bound, no
 * Animator may sit behind more than one animation track, and an enabled Animator on a camera
 * carrying a CinemachineBrain is switched off. Inactive bound objects can be switched on for the
 * duration of the check and of an optional frame-0 evaluation, then switched off again. A failed
 * check stops the director, destroys its graph and throws from Awake. OnDisable stops a playing
 * director the same way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

/// <summary>
/// A low order value makes this Awake run before scripts left at the default order of 0.
/// </summary>
[DefaultExecutionOrder(-5000)]
public class TimelineSafeBoot : MonoBehaviour
{
    [SerializeField] PlayableDirector director;

    [Header("옵션")]
    [SerializeField] bool autoDisableCameraAnimatorIfCinemachine = true;
    [SerializeField] bool temporarilyActivateBoundObjects         = true;
    [SerializeField] bool prewarmOnAwake                          = true;

    /// <summary>
    /// Only objects this component switched on itself are recorded, so only those are switched back
    /// off; the list is emptied at the end of Awake.
    /// </summary>
    readonly List<GameObject> _tempActivated = new();

    void Awake()
    {
        if (!director) director = GetComponent<PlayableDirector>();
        // Without a director or asset the component disables itself and skips every check.
        if (!director || director.playableAsset == null) {
            Debug.LogError("[TimelineSafeBoot] PlayableDirector/Asset 없음");
            enabled = false; return;
        }

        // 바인딩 검사(+임시 활성화)
        if (!ValidateAndFixBindings()) {
            // 심각한 바인딩 문제면 Timeline 실행 자체를 중지
            StopDirectorSafely();
            // Throwing aborts the rest of Awake, so the temporarily activated objects are switched
            // back off first; the stopped handler is never hooked.
            foreach (var go in _tempActivated)
                if (go) go.SetActive(false);
            _tempActivated.Clear();
            throw new System.Exception("[TimelineSafeBoot] 타임라인 바인딩 오류. 콘솔 로그 확인");
        }

        // 프리와밍(초기 프레임 홉 축소)
        if (prewarmOnAwake) Prewarm();

        // 임시로 켰던 것 다시 끔
        foreach (var go in _tempActivated)
            if (go) go.SetActive(false);
        _tempActivated.Clear();

        // The handler is subscribed only after a successful check.
        director.stopped -= OnDirectorStopped;
        director.stopped += OnDirectorStopped;
    }

    void OnDisable()
    {
        // 게임오브젝트 비활성화로 에러 나는 걸 방지
        if (director && director.state == PlayState.Playing)
        {
            StopDirectorSafely();
        }
    }

    // ---------- Core ----------

    bool ValidateAndFixBindings()
    {
        // The check is one pass over the timeline's output tracks that records errors instead of
        // stopping at the first, so every problem gets logged.
        var tl = director.playableAsset as TimelineAsset;
        bool hasFatalError = false;
        // Counts animation tracks per Animator; a second track bound to the same Animator logs an
        // error, and a third logs again.
        var animatorTrackCount = new Dictionary<Animator, int>();

        foreach (var track in tl.GetOutputTracks())
        {
            var bind = director.GetGenericBinding(track);
            if (bind == null)
            {
                Debug.LogError($"[TimelineSafeBoot] 바인딩 누락: Track '{track.name}'");
                hasFatalError = true;
                continue;
            }

            // 대상 오브젝트 임시 활성화(옵션)
            if (temporarilyActivateBoundObjects)
            {
                var go = bind as GameObject;
                // A component binding is handled through its GameObject, so the object activated
                // is the one holding the component.
                if (go != null && !go.activeInHierarchy) { go.SetActive(true); _tempActivated.Add(go); }
                else if (bind is Component c && !c.gameObject.activeInHierarchy)
                { c.gameObject.SetActive(true); _tempActivated.Add(c.gameObject); }
            }

            // AnimationTrack 중복 바인딩 검사
            if (track is AnimationTrack)
            {
                Animator anim = null;
                // The Animator is taken from the binding itself or from the GameObject or
                // component it names, so tracks bound in different ways to the same Animator are
                // still counted together.
                if (bind is Animator a) anim = a;
                else if (bind is GameObject go && go.GetComponent<Animator>()) anim = go.GetComponent<Animator>();
                else if (bind is Component c && c.GetComponent<Animator>()) anim = c.GetComponent<Animator>();

                if (anim)
                {
                    if (!animatorTrackCount.ContainsKey(anim)) animatorTrackCount[anim] = 0;
                    animatorTrackCount[anim]++;
                    if (animatorTrackCount[anim] > 1)
                    {
                        Debug.LogError($"[TimelineSafeBoot] 같은 Animator가 여러 AnimationTrack에 바인딩됨: {anim.name}");
                        hasFatalError = true;
                    }
                }
            }

            // Cinemachine + Camera.Animator 동시 제어 방지(자동 완화)
            if (autoDisableCameraAnimatorIfCinemachine)
            {
                // Camera 바인딩일 수 있음 → 카메라 아래 Animator를 찾아 비활성화
                if (bind is Camera cam) TryFixCameraAnimator(cam.gameObject);
                else if (bind is GameObject go && go.GetComponent<Camera>()) TryFixCameraAnimator(go);
                else if (bind is Component c && c.GetComponent<Camera>()) TryFixCameraAnimator(c.gameObject);
            }
        }

        return !hasFatalError;
    }

    void TryFixCameraAnimator(GameObject camGO)
    {
        // Cinemachine 존재 감지
        var brainType = System.Type.GetType("Cinemachine.CinemachineBrain, Cinemachine");
        // CinemachineBrain is looked up by its assembly-qualified name, so this compiles without
        // Cinemachine; if the type isn't loaded, hasCinemachine is false and nothing changes. Only
        // an Animator on the camera's own GameObject is checked.
        bool hasCinemachine = brainType != null && camGO.GetComponent(brainType) != null;

        if (hasCinemachine)
        {
            var anim = camGO.GetComponent<Animator>();
            if (anim && anim.enabled)
            {
                Debug.LogWarning("[TimelineSafeBoot] 카메라에 Animator가 활성화되어 있어 Cinemachine과 충돌 가능 → Animator 비활성화");
                anim.enabled = false;
            }
        }
    }

    void Prewarm()
    {
        // Rebuilds the graph and evaluates it once at time 0 in Manual mode so the first frame's
        // state is applied without playing; the previous update mode and time are then put back.
        director.RebuildGraph();
        var mode = director.timeUpdateMode;
        var t    = director.time;

        director.timeUpdateMode = DirectorUpdateMode.Manual;
        director.time = 0.0;
        director.Evaluate();

        director.timeUpdateMode = mode;
        director.time = t;
    }

    void StopDirectorSafely()
    {
        try
        {
            director.Stop();
            // Any exception from stopping or destroying the graph is swallowed, so this can run
            // from Awake and OnDisable without throwing.
            if (director.playableGraph.IsValid())
                director.playableGraph.Destroy();
        }
        catch { /* ignore */ }
    }

    void OnDirectorStopped(PlayableDirector d)
    {
    }
}
