/*
 * Sizes and places this GameObject from m_Target's effect bounds: Start applies them once, and
 * Update reapplies them only on frames when m_Target reports NeedUpdate.
 */
using UnityEngine;
 

public class  EffectAutoScale 
    : MonoBehaviour
{
    public Model m_Target;
    
    void  Start()  
    { 
        if (null != m_Target)  
        {
            // Scale is the bound size times the battle's circle factor, e.g. (2,1,2) × 1.5 gives
            // (3,1.5,3).
            transform.localScale = m_Target.EffectBoundSize * BattleManager.CurrentBattle.m_fViewAreaEffectCircleScale;
            transform.localPosition = m_Target.EffectBoundCenterLocalPos;
        }
          
    }

	void Update()
	{
		if (null != m_Target && m_Target.NeedUpdate)
		{ 
            transform.localScale = m_Target.EffectBoundSize * BattleManager.CurrentBattle.m_fViewAreaEffectCircleScale;
            transform.localPosition = m_Target.EffectBoundCenterLocalPos;
        }
    }
}
