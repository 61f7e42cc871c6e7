/*
 * Removes particles from this object's ParticleSystem over time. Begin arms or re-arms the fade,
 * and each Update after the delay trims the live count toward a target. That target falls linearly
 * from the count taken at start to zero, and then the component disables itself.
 */
using UnityEngine;

/// <summary>
/// Fades a particle system out by thinning it: after the delay, the particles alive are cut
/// down evenly over the duration until none is left.
/// </summary>
public class ParticleFadeoutByCount : MonoBehaviour
{
    private float m_StartTime;
    private float m_Duration;
    private int m_StartCount;
    private ParticleSystem.Particle[] m_Particles;

    public static ParticleFadeoutByCount Begin(GameObject go, float delay, float duration)
    {
        var fade = go.GetComponent<ParticleFadeoutByCount>();
        if (fade == null)
        {
            fade = go.AddComponent<ParticleFadeoutByCount>();
        }
        fade.m_StartTime = Time.time + delay;
        fade.m_Duration = duration;
        // -1 means the starting count has not been taken yet, so it is read at the first Update
        // after the delay, not here in Begin.
        fade.m_StartCount = -1;
        fade.enabled = true;
        return fade;
    }

    private void Update()
    {
        var particleSystem = GetComponent<ParticleSystem>();
        if (particleSystem == null || Time.time < m_StartTime)
        {
            return;
        }
        if (m_StartCount < 0)
        {
            m_StartCount = particleSystem.particleCount;
            m_Particles = new ParticleSystem.Particle[m_StartCount];
        }
        float progress = m_Duration > 0 ? Mathf.Clamp01((Time.time - m_StartTime) / m_Duration) : 1;
        // For example, 10 particles with a duration of 2, checked 0.5 s in, give progress 0.25 and
        // keep ceil(7.5) = 8. A duration of zero or less removes every particle at once.
        int keep = Mathf.CeilToInt(m_StartCount * (1 - progress));
        if (particleSystem.particleCount > keep)
        {
            particleSystem.GetParticles(m_Particles);
            particleSystem.SetParticles(m_Particles, keep);
        }
        if (progress >= 1)
        {
            enabled = false;
        }
    }
}
