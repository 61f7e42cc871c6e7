/*
 * Moves the object in local space at a random per-axis speed and turns it to face a direction
 * derived from that speed. The speed is rolled again on each enable, and every m_LoopTime seconds
 * when m_IsLoop is set. Update applies the shared m_Speed each frame.
 */
using UnityEngine;
using System.Collections;

public class GameObjectRandomMove : MonoBehaviour
{
    public bool m_IsLoop;
    public Vector3 m_SpeedMin= Vector3.one;
    public Vector3 m_SpeedMax= Vector3.one;
    Transform m_CacheTran;
    Vector3 m_Speed = Vector3.zero;

    public float m_LoopTime = 1;

    // Use this for initialization
    void Start ()
	{
        m_CacheTran = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
        m_CacheTran.localPosition += m_Speed * Time.deltaTime;
    }

    void OnEnable()
	{
        // Set here as well as in Start because OnEnable runs before Start, and Loop uses the
        // transform at once.
        m_CacheTran = transform;
        StartCoroutine(Loop());
    }

    IEnumerator Loop()
	{
        // The body runs at least once, since m_IsLoop is only checked after each wait.
        do
		{
            m_Speed.x = Random.Range(m_SpeedMin.x, m_SpeedMax.x);
            m_Speed.y = Random.Range(m_SpeedMin.y, m_SpeedMax.y);
            m_Speed.z = Random.Range(m_SpeedMin.z, m_SpeedMax.z);

            Vector3 dir = m_Speed.normalized*360;
            m_CacheTran.localRotation = Quaternion.Euler(dir);

            yield return new WaitForSeconds(m_LoopTime);
        }
        while (m_IsLoop);
    }
}
