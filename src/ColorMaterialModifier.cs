using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps a graphic's material for a shared tinted copy from ColorMaterialManager.
/// </summary>
public class ColorMaterialModifier : MonoBehaviour, IMaterialModifier
{
    public ColorMaterialModifierType m_ColorType;

    public Color m_Color = Color.clear;

    #region IMaterialModifier interface

    /// <summary>
    /// Gets the modified material for the specified base material.
    /// </summary>
    /// <param name="baseMaterial">Material.</param>
    public Material GetModifiedMaterial(Material baseMaterial)
    {
        // None leaves the graphic's own material untouched and creates no cache entry.
        if (m_ColorType == ColorMaterialModifierType.None)
            return baseMaterial;
        return ColorMaterialManager.GetMaterial(baseMaterial, m_ColorType, m_Color);
    }
    #endregion

	// Use this for initialization
	void Start () {
	}
}
