/*
 * Keeps one Sprites/Default material per texture, keyed by the texture's instance ID, so every
 * caller that shares a texture gets the same material object and can be batched with the others.
 * It also hands out a fixed z offset per texture. Clear drops both caches.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialManager
{
    private static Dictionary<int, Material> m_DictMaterial = new Dictionary<int, Material>();
    private static Dictionary<int, float> m_DictMatPosition = new Dictionary<int, float>();

    public static Material GetMaterial(Sprite sprite)
    {
        if (sprite == null) return null;
        return GetMaterial(sprite.texture);
    }

    /// <summary>
    /// 获取Texture 对应的材质
    /// </summary>
    public static Material GetMaterial(Texture texture)
    {
        if (texture == null) return null;

        int texinstance = texture.GetInstanceID();
        if (m_DictMaterial.ContainsKey(texinstance))
        {
            return m_DictMaterial[texinstance];
        }

        Shader theShader = Shader.Find("Sprites/Default");
        Material mat = new Material(theShader);
        mat.mainTexture = texture;

        m_DictMaterial.Add(texinstance, mat);

        return mat;
    }

    public static void Clear()
    {
        // After this, later calls create new materials, and z offsets start again at 0.
        m_DictMaterial.Clear();
        m_DictMatPosition.Clear();
    }

    public static float GetPositionZ(Material mat)
    {
        if (mat == null) return 0;
        return GetPositionZ(mat.mainTexture);
    }

    /// <summary>
    /// 显示队列的时候 viewport z 会发生变化, 这反而消耗GPU 
    /// </summary>
    public static float GetPositionZ(Texture texture)
    {
        if (texture == null) return 0;

        int texinstance = texture.GetInstanceID();

        if (!m_DictMatPosition.ContainsKey(texinstance))
        {
            // Offsets grow by 0.1 in the order textures are first asked for: the first gets 0, the
            // second 0.1 and the third 0.2.
            m_DictMatPosition.Add(texinstance, m_DictMatPosition.Count * 0.1f);
        }

        return m_DictMatPosition[texinstance];
    }
}
