using UnityEngine;

public class GameObjectSetLayer : MonoBehaviour
{
    public LayerMask m_Layer = 0;
    public bool m_IsIncludeChild = true;

    // Use this for initialization
    void Start ()
	{
        // Applied once in Start; children added later keep their own layer.
        gameObject.layer = m_Layer;

        if (m_IsIncludeChild)
		{
            // Passing true includes inactive children; the result also contains this object's own
            // transform.
            Transform[] childList = GetComponentsInChildren<Transform>(true);
            for (int index = 0; index < childList.Length; index++)
			{
                childList[index].gameObject.layer = m_Layer;
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
