using UnityEngine;

public class GameObjectSetLayer : MonoBehaviour
{
    public LayerMask m_Layer = 0;
    public bool m_IsIncludeChild = true;

    // Use this for initialization
    void Start ()
	{
        // Applied once in Start; children added later keep their own layer.
        // The mask names the layer by its bit; a GameObject takes the layer's index.
        int layer = 0;
        while (((uint)m_Layer.value >> layer) > 1)
        {
            layer++;
        }
        gameObject.layer = layer;

        if (m_IsIncludeChild)
		{
            // Passing true includes inactive children; the result also contains this object's own
            // transform.
            Transform[] childList = GetComponentsInChildren<Transform>(true);
            for (int index = 0; index < childList.Length; index++)
			{
                childList[index].gameObject.layer = layer;
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
