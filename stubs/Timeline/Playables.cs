// Stand-in for UnityEngine.Playables: a director that plays on enable (playOnAwake), moves its time on each frame and,
// at its duration, invokes the SignalReceivers on its object and stops; bindings are kept, nothing is evaluated.
using System;
using System.Collections.Generic;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public class PlayableAsset : ScriptableObject { }

    public struct PlayableGraph
    {
        internal bool valid;
        public bool IsValid() { return valid; }
        public void Destroy() { valid = false; }
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset;
        public bool playOnAwake = true;
        public double duration; // seconds; in Unity it is the asset's length
        public double time;
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
        public PlayState state { get; private set; } = PlayState.Paused;
        public PlayableGraph playableGraph;
        public int evaluateCount; // Evaluate() calls (for tests)
        public event Action<PlayableDirector> stopped;
        Dictionary<Object, Object> _bindings = new Dictionary<Object, Object>();

        public void Play() { RebuildGraph(); state = PlayState.Playing; }
        public void Stop()
        {
            bool was = state == PlayState.Playing || playableGraph.IsValid();
            state = PlayState.Paused; time = 0; playableGraph.valid = false;
            if (was) stopped?.Invoke(this);
        }
        public void Evaluate() { evaluateCount++; }
        public void RebuildGraph() { if (playableAsset != null) playableGraph.valid = true; }

        public Object GetGenericBinding(Object key) { return key != null && _bindings.TryGetValue(key, out var v) ? v : null; }
        public void SetGenericBinding(Object key, Object value) { _bindings[key] = value; }

        void OnEnable() { if (playOnAwake) { time = 0; Play(); } }
        void OnDisable() { Stop(); }

        // One frame of the player loop: at the end the signals are sent, then the director stops.
        internal void Tick()
        {
            if (state != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) return;
            time += timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (time < duration) return;
            foreach (SignalReceiver r in gameObject.GetComponents<SignalReceiver>())
                try { r.signal.Invoke(); } catch (Exception e) { Engine.Fail(e); }
            try { Stop(); } catch (Exception e) { Engine.Fail(e); }
        }
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        // Directors advance after Update and the coroutines, before LateUpdate, as Unity's DirectorUpdate.
        static partial void UpdateDirectors()
        {
            foreach (Playables.PlayableDirector d in Live<Playables.PlayableDirector>())
                if (d.isActiveAndEnabled) d.Tick();
        }
    }
}
