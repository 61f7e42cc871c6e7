/*
 * Caches colour-tinted copies of UI materials, one for each combination of source material,
 * modifier type and colour, and hands them to callers such as the material modifier. GetMaterial
 * searches the shared static list one entry at a time. On a miss it builds a copy under a shader
 * named after the source shader plus "_" and the type name, sets the colour property that type
 * uses, and stores the copy. The list owns every copy it creates, and ClearAllMaterials destroys
 * them all, so materials returned earlier must no longer be in use when it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class ColorMaterialManager
{
    private class MaterialUnit
    {
        public Material srcMaterial;
        public Material targetMaterial;
        public ColorMaterialModifierType colorType;
        public Color color = Color.clear;
    }
    /// <summary>
    /// Only successful builds are added; a missing shader or an exception returns the source
    /// material without an entry, so the lookup and shader search repeat on the next call.
    /// </summary>
    private static List<MaterialUnit> m_ListMaterialUnit = new List<MaterialUnit>();
    public static Material GetMaterial(Material srcMaterial, ColorMaterialModifierType colorType, Color color)
    {
        try
        {
            for (int i = 0; i < m_ListMaterialUnit.Count; i++)
            {
                MaterialUnit unit = m_ListMaterialUnit[i];
                if (unit.srcMaterial == srcMaterial && unit.colorType == colorType && unit.color == color)
                {
                    return unit.targetMaterial;
                }
            }

            // For example, a source shader named "UI/Default" with BlendColor gives
            // "UI/Default_BlendColor".
            string shaderName = string.Format("{0}_{1}", srcMaterial.shader.name, colorType.ToString());
            Shader targetShader = Shader.Find(shaderName);
            if (targetShader == null)
            {
                Debug.LogErrorFormat("ColorMaterialManager.GetMaterial:加载Shader{0}失败", shaderName);
                return srcMaterial;
            }

            // A copy of the source keeps its properties (a mask's stencil among them) under the
            // target shader.
            Material targetMaterial = new Material(srcMaterial);
            targetMaterial.shader = targetShader;
            // Shader names containing "etc1", in any letter case, get the source's _AlphaTex
            // copied across explicitly.
            if (shaderName.ToLower().Contains("etc1"))
            {
                targetMaterial.SetTexture("_AlphaTex", srcMaterial.GetTexture("_AlphaTex"));
            }
            if (colorType == ColorMaterialModifierType.BlendColor)
            {
                targetMaterial.SetColor("_ColorBlend", color);
            }
            else if (colorType == ColorMaterialModifierType.SetColor)
            {
                targetMaterial.SetColor("_ColorFixed", color);
            }

            MaterialUnit materialUnit = new MaterialUnit();
            materialUnit.srcMaterial = srcMaterial;
            materialUnit.targetMaterial = targetMaterial;
            materialUnit.colorType = colorType;
            materialUnit.color = color;
            m_ListMaterialUnit.Add(materialUnit);

            return targetMaterial;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        return srcMaterial;
    }

    public static void ClearAllMaterials()
    {
        for (int i = 0; i < m_ListMaterialUnit.Count; i++)
        {
            MaterialUnit unit = m_ListMaterialUnit[i];
            UnityEngine.Object.DestroyImmediate(unit.targetMaterial);
        }
        m_ListMaterialUnit.Clear();
    }
}
