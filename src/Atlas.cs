using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprites of one atlas bundle by name, with the texture they share and a material on it.
/// </summary>
public class Atlas : MonoBehaviour
{
    public Dictionary<string, Sprite> _runtimeHashMap = new Dictionary<string, Sprite>();

    private Material m_Material;

    public Sprite Get(string name)
    {
        // No name (a skin with no sprite configured) finds no sprite.
        Sprite sprite = null;
        if (name != null)
        {
            _runtimeHashMap.TryGetValue(name, out sprite);
        }
        return sprite;
    }

    public Texture texture
    {
        get
        {
            foreach (var sprite in _runtimeHashMap.Values)
            {
                return sprite.texture;
            }
            return null;
        }
    }

    public Material _material
    {
        get
        {
            if (m_Material == null && texture != null)
            {
                m_Material = new Material(Shader.Find("Sprites/Default"));
                m_Material.mainTexture = texture;
            }
            return m_Material;
        }
    }
}
