using UnityEngine;

public class GameObjectRotate : MonoBehaviour
{
    public bool m_IsRotate;
    public float m_RotateSpeed = 60;
    public Vector3 m_RotateDir = Vector3.forward;

    // Use this for initialization
    void Start ()
	{
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Local-space rotation in degrees per second; a non-unit m_RotateDir scales the speed too.
        if(m_IsRotate)
            transform.Rotate(m_RotateDir*m_RotateSpeed * Time.deltaTime);
	}
}
