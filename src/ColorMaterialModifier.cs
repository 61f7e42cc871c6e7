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
        // None or a disabled modifier leaves the graphic's own material untouched and creates no
        // cache entry.
        if (!enabled || m_ColorType == ColorMaterialModifierType.None)
            return baseMaterial;
        return ColorMaterialManager.GetMaterial(baseMaterial, m_ColorType, m_Color);
    }
    #endregion

	// Use this for initialization
	void Start () {
	}

	// Enabling or disabling the modifier has the graphic ask for its material again.
	void OnEnable () {
		SetGraphicDirty ();
	}

	void OnDisable () {
		SetGraphicDirty ();
	}

	void SetGraphicDirty () {
		Graphic graphic = GetComponent<Graphic> ();
		if (graphic != null)
			graphic.SetMaterialDirty ();
	}
}
