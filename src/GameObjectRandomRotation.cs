/*
 * Sets a random local rotation each time the object is enabled, drawing every Euler axis between
 * m_RotationMin and m_RotationMax. With m_IsLoop set, it repeats the draw every m_LoopTime
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class GameObjectRandomRotation : MonoBehaviour
{
    public bool m_IsLoop;
    public Vector3 m_RotationMin = Vector3.zero;
    public Vector3 m_RotationMax = Vector3.zero;

    public float m_LoopTime = 1;

    // Use this for initialization
    void Start ()
	{
     
    }
	
	// Update is called once per frame
	void Update ()
	{
     
    }

    void OnEnable()
	{
        StartCoroutine(Loop());
    }

    IEnumerator Loop()
	{
        // Runs at least once, and m_IsLoop is read after each wait, so clearing the flag stops the
        // loop after the current wait.
        do
		{
            float x = Random.Range(m_RotationMin.x, m_RotationMax.x);
            float y = Random.Range(m_RotationMin.y, m_RotationMax.y);
            float z = Random.Range(m_RotationMin.z, m_RotationMax.z);

            transform.localRotation = Quaternion.Euler(x,y, z);

            yield return new WaitForSeconds(m_LoopTime);
        }
        while (m_IsLoop);
    }
}
