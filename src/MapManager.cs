/*
 * Fills a grid with copies of a template under a parent, optionally at Start using this
 * component's settings and transform.
 */
using UnityEngine;

/// <summary>
/// 地图管理器
/// </summary>
public class MapManager : MonoBehaviour 
{
	public bool m_IsGenerateMapWhenStart = true;
    public GameObject m_Template;
    public uint m_GridSizeX = 100;
    public uint m_GridSizeY = 100;
    public float m_CellSizeX = 1.0f;
    public float m_CellSizeY = 1.0f;

    void Start () 
	{
        if (m_IsGenerateMapWhenStart) {
            GenerateMap(m_GridSizeX, m_GridSizeY, m_CellSizeX, m_CellSizeY, m_Template, transform);
        }
	}

    /// <summary>
    /// Creates gridSizeX × gridSizeY copies, each centred in its cell: with 1×1 cells, copy (2,3)
    /// sits at local (2.5, 3.5). A null template creates nothing. Local scale is reset to one after
    /// parenting.
    /// </summary>
    public void GenerateMap(uint gridSizeX, uint gridSizeY, float cellSizeX, float cellSizeY, GameObject template, Transform parent)
    {
        if (template == null) {
            return;
        }
        float offsetX = cellSizeX / 2;
        float offsetY = cellSizeY / 2;
        for (int i = 0; i < gridSizeX; i++) {
            for (int j = 0; j < gridSizeY; j++) {
                GameObject go = GameObject.Instantiate(template);
                go.transform.parent = parent;
                float posX = offsetX + cellSizeX * i;
                float posY = offsetY + cellSizeY * j;
                go.transform.localPosition = new Vector2(posX, posY);
                go.transform.localScale = Vector3.one;
            }
        }
    }
}
