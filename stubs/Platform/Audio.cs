// Stand-in for UnityEngine audio (AudioSource, AudioClip): plain play state, no sound.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        bool _playing;

        // A clip plays until stopped; a disabled or inactive source is silent.
        public bool isPlaying => _playing && isActiveAndEnabled;

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            _playing = true;
        }
        public void Stop() { _playing = false; }
    }
}
