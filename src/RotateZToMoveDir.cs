using UnityEngine;

/// <summary>
/// Turns an effect about z toward the direction its target moves (or the opposite one), turning
/// m_SmoothingDelay times the remaining angle per second; it holds still while the target
/// stands or its owner model is paused.
/// </summary>
public class RotateZToMoveDir : MonoBehaviour
{
    public bool m_OppositeDir;
    public float m_SmoothingDelay = 30;
    public Transform m_Target;
    public Model m_kOwner;

    private Vector3 m_LastPosition;

    private void Start()
    {
        if (m_Target != null)
        {
            m_LastPosition = m_Target.position;
        }
    }

    private void LateUpdate()
    {
        if (m_Target == null || (m_kOwner != null && !m_kOwner.NeedUpdate))
        {
            return;
        }
        Vector3 move = m_Target.position - m_LastPosition;
        m_LastPosition = m_Target.position;
        move.z = 0;
        if (move.sqrMagnitude < 1e-8f)
        {
            return;
        }
        if (m_OppositeDir)
        {
            move = -move;
        }
        float angle = transform.rotation.eulerAngles.z;
        float diff = (MathTools.GetVectorAngleWithXAxis(move) - angle + 540) % 360 - 180;
        angle += diff * Mathf.Clamp01(Time.deltaTime * m_SmoothingDelay);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
