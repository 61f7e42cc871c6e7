using UnityEngine;

public class GameObjectMove : MonoBehaviour
{
    public Vector3 m_Speed= Vector3.zero;


    Transform m_CacheTran;

    // Use this for initialization
    void Start ()
	{
        m_CacheTran = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Local units per second; multiplying by Time.deltaTime keeps speed independent of frame
        // rate.
        m_CacheTran.localPosition += m_Speed * Time.deltaTime;
    }
}
