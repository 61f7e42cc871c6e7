using UnityEngine;

/// <summary>
/// Sizes an effect to its model's cells, like EffectAutoScale but kept to the bounds themselves
/// (no view-area factor of the battle): the rotation target (the effect itself) takes the
/// bounds' size and local centre while the model updates.
/// </summary>
public class EffectRestrictScale : MonoBehaviour
{
    public Model m_SrcTarget;
    public Transform m_RotationTarget;

    private void Start()
    {
        Apply();
    }

    private void Update()
    {
        if (m_SrcTarget != null && m_SrcTarget.NeedUpdate)
        {
            Apply();
        }
    }

    private void Apply()
    {
        if (m_SrcTarget == null || m_RotationTarget == null)
        {
            return;
        }
        m_RotationTarget.localScale = m_SrcTarget.EffectBoundSize;
        m_RotationTarget.localPosition = m_SrcTarget.EffectBoundCenterLocalPos;
    }
}
