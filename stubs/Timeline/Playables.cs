// Stand-in for UnityEngine.Playables: a director that keeps its play state, time and bindings; nothing is evaluated.
using System;
using System.Collections.Generic;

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
    }
}
