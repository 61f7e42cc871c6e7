// Stand-in for UnityEngine's particle systems, animators, animations, audio sources and layer masks (state only; nothing plays).
namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        public partial struct Particle
        {
            public Color32 startColor { get; set; }
        }

        private Particle[] m_particles = new Particle[0];

        public int particleCount
        {
            get { return m_particles.Length; }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, m_particles.Length);
            System.Array.Copy(m_particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_particles = new Particle[size];
            System.Array.Copy(particles, m_particles, size);
        }
    }

    public partial struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public sealed partial class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        private AnimationClip m_clip;

        /// <summary>Plays the controller's state of that name (its clip); nothing is animated.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimationClip clip = null;
            if (runtimeAnimatorController != null && runtimeAnimatorController.m_states.TryGetValue(stateName, out clip))
                m_clip = clip;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return m_clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = m_clip } };
        }

        /// <summary>
        /// Does nothing here, while Unity's Animator stores the value in the controller's float
        /// parameter of that name.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }
    }

    public sealed partial class Animation : Behaviour
    {
        public bool isPlaying
        {
            // Always false here; Unity's Animation reports whether any clip is playing.
            get { return false; }
        }
    }

    public sealed partial class AudioSource : Behaviour
    {
    }

    public partial struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Unused by src; it only imports the namespace.</summary>
    public partial class SpriteAtlas : Object
    {
    }
}
