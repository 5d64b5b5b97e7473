// Stand-in for UnityEngine.Timeline: a timeline asset holding its tracks, and a SignalReceiver whose one event the
// PlayableDirector on its object invokes when the timeline ends.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TrackAsset : PlayableAsset { }
    public class AnimationTrack : TrackAsset { }

    public class TimelineAsset : PlayableAsset
    {
        List<TrackAsset> _tracks = new List<TrackAsset>();

        public IEnumerable<TrackAsset> GetOutputTracks() { return _tracks; }
        public T CreateTrack<T>(string name) where T : TrackAsset, new()
        {
            var t = new T { name = name };
            _tracks.Add(t);
            return t;
        }
    }

    public class SignalReceiver : MonoBehaviour
    {
        public UnityEvent signal = new UnityEvent();
    }
}
