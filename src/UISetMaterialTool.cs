/*
 * Assigns m_Material to Image and OverrideImage components while this behaviour is enabled and
 * sets their material to null on disable, either on this object alone or across its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetMaterialTool : MonoBehaviour
{
    public Material m_Material;
    public bool m_IncludeChildren = true;

	void Start ()
	{
        
	}
	
	void Update ()
	{
	
	}

    void OnEnable()
    {
        if (m_IncludeChildren)
        {
            // GetComponentsInChildren includes this object itself and skips inactive children by
            // default, so children that are inactive at enable time keep their material.
            Image[] images = GetComponentsInChildren<Image>();
            OverrideImage[] oImages = GetComponentsInChildren<OverrideImage>();
            
            for (int i = 0; i < images.Length; i++)
            {
                images[i].material = m_Material;
            }
            for (int i = 0; i < oImages.Length; i++)
            {
                oImages[i].material = m_Material;
            }
        }
        else
        {
            // Without children, each component type gets the material only if it is present on
            // this object.
            Image image = GetComponent<Image>();
            OverrideImage oImage = GetComponent<OverrideImage>();

            if (image != null)
            {
                image.material = m_Material;
            }
            
            if (oImage != null)
            {
                oImage.material = m_Material;
            }
        }
    }

    void OnDisable()
    {
        if (m_IncludeChildren)
        {
            // The components are fetched again on disable, so children added or activated since
            // enable are cleared too. Any material they had before is set to null, not restored.
            Image[] images = GetComponentsInChildren<Image>();
            OverrideImage[] oImages = GetComponentsInChildren<OverrideImage>();
            
            for (int i = 0; i < images.Length; i++)
            {
                images[i].material = null;
            }
            for (int i = 0; i < oImages.Length; i++)
            {
                oImages[i].material = null;
            }
        }
        else
        {
            Image image = GetComponent<Image>();
            OverrideImage oImage = GetComponent<OverrideImage>();

            if (image != null)
            {
                image.material = null;
            }
            
            if (oImage != null)
            {
                oImage.material = null;
            }
        }
    }
}
