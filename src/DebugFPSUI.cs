using UnityEngine;

/// <summary>
/// Debug overlay: frames per second over the last half second, and the battle server's ping.
/// </summary>
public class DebugFPSUI : SingletonMonoBehaviour<DebugFPSUI>
{
    public float BattleServerPing;

    private float m_FPS;
    private int m_Frames;
    private float m_Elapsed;

    public string Text { get; private set; }

    private void Update()
    {
        ++m_Frames;
        m_Elapsed += Time.unscaledDeltaTime;
        if (m_Elapsed >= 0.5f)
        {
            m_FPS = m_Frames / m_Elapsed;
            m_Frames = 0;
            m_Elapsed = 0;
        }
        Text = string.Format("FPS:{0:F1} Ping:{1:F0}ms", m_FPS, BattleServerPing);
    }
}
