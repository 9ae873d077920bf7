// Stands in for the engine's ParticleSystem. No particles here: it keeps startSize and whether it plays
// (it plays from the start, Stop ends it).

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public bool isPlaying { get; private set; } = true;

        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }
}
