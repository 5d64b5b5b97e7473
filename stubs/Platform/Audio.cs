// Stand-in for UnityEngine audio (AudioSource, AudioClip): plain play state, no sound.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public int playCount;          // Play() calls that started the clip (for tests)
        public int oneShotCount;       // PlayOneShot calls (for tests)
        public AudioClip lastOneShot;  // last PlayOneShot clip (for tests)
        bool _playing;

        // A clip plays until stopped; a disabled or inactive source is silent.
        public bool isPlaying => _playing && isActiveAndEnabled;

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            _playing = true; playCount++;
        }
        public void Stop() { _playing = false; }
        public void Pause() { _playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!isActiveAndEnabled) return;
            oneShotCount++; lastOneShot = clip;
        }
    }
}
