// Stands in for the engine's AudioSource and AudioClip. Nothing is heard here: a source only keeps its
// state (clip, volume, pitch, mute, loop) and isPlaying is true from Play until Stop.

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
