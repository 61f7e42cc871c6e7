// Stand-in for Unity's ParticleSystem playback: Play, Clear and the playback time (no particle is simulated).
namespace UnityEngine
{
    public sealed partial class ParticleSystem
    {
        public float time { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Clear()
        {
            m_particles = new Particle[0];
        }
    }
}
