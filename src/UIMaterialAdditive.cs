/*
 * Drives the material float "_AdditiveRate" from m_StartValue to m_EndValue as the tweener factor
 * advances, after PlayEffect assigns m_Material to this object's Graphic. Start calls PlayEffect,
 * and StopEffect clears the material and stops the updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMaterialAdditive : UITweener
{
    public Material m_Material;
    private bool m_IsRun = false;

    public float m_StartValue = 1.0f;
    public float m_EndValue = 1.5f;

    void Start()
    {
        PlayEffect();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (m_IsRun && m_Material != null)
        {
            // For example, factor 0.5 with the defaults 1.0 and 1.5 gives 1.25.
            float realValue = Mathf.Lerp(m_StartValue, m_EndValue, factor);
            m_Material.SetFloat("_AdditiveRate", realValue);
        }
    }

    public void PlayEffect()
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            graphic.material = m_Material;
        }

        m_IsRun = true;
    }

    public void StopEffect()
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            graphic.material = null;
        }

        m_IsRun = false;
    }
}
