using UnityEngine;

public class GameObjectKeepRotation : MonoBehaviour
{
    public Vector3 m_Rotation = Vector3.zero;

    // Use this for initialization
    void Start ()
	{
        // World rotation is set, so parent rotation never carries over to this object.
        transform.rotation = Quaternion.Euler(m_Rotation);
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Reapplied every frame so any other rotation change is undone.
        transform.rotation = Quaternion.Euler(m_Rotation);
    }
}
