/*
 * Deactivates m_Target, or this object when none is set, each time it is enabled, after waiting
 * m_DelayTime seconds.
 */
using UnityEngine;
using System.Collections;

public class GameObjectUnActive : MonoBehaviour
{
    public GameObject m_Target;
    public float m_DelayTime = 0;

    void OnEnable()
	{
        StartCoroutine(Play());
    }

    IEnumerator Play()
	{
        // A zero or negative delay deactivates in the same frame.
        if (m_DelayTime > 0)
            yield return new WaitForSeconds(m_DelayTime);

        if (m_Target == null)
            m_Target = gameObject;

        m_Target.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
	{
	
	}
}
