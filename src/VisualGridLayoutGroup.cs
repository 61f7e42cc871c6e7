using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recycling grid on a scroll content (this object, under its viewport): only the cells in view
/// plus one row exist, laid out top-down constraintCount to a row; a cell is handed to
/// updateCallback(index, cell) whenever it takes a new index.
/// </summary>
public class VisualGridLayoutGroup : MonoBehaviour
{
    public GameObject _prefab;
    public Action<int, GameObject> updateCallback;
    public Vector2 cellSize = new Vector2(100, 100);
    public Vector2 spacing;
    public int constraintCount = 1;

    private int m_Count;
    private readonly List<GameObject> m_Cells = new List<GameObject>();
    private readonly List<int> m_CellIndex = new List<int>();

    private RectTransform Content
    {
        get { return (RectTransform)transform; }
    }

    private float RowHeight
    {
        get { return cellSize.y + spacing.y; }
    }

    /// <summary>
    /// Cells needed to cover the viewport: its rows plus one, times the row length.
    /// </summary>
    public int loopListCapacity
    {
        get
        {
            RectTransform viewport = transform.parent as RectTransform;
            float height = viewport != null ? viewport.rect.height : cellSize.y;
            return (Mathf.CeilToInt(height / RowHeight) + 1) * Mathf.Max(1, constraintCount);
        }
    }

    /// <summary>
    /// Shows count cells: sizes the content, builds the cells the view needs, fills the new
    /// ones; finish (when given) runs after.
    /// </summary>
    public void UpdateCellCount(int count, Action finish)
    {
        m_Count = count;
        int rows = (count + Mathf.Max(1, constraintCount) - 1) / Mathf.Max(1, constraintCount);
        Content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(0, rows * RowHeight - spacing.y));
        int need = Mathf.Min(count, loopListCapacity);
        while (m_Cells.Count < need)
        {
            GameObject cell = Instantiate(_prefab);
            cell.name = _prefab.name;
            cell.transform.SetParent(transform, false);
            m_Cells.Add(cell);
            m_CellIndex.Add(-1);
        }
        Layout(false);
        if (finish != null)
        {
            finish();
        }
    }

    /// <summary>
    /// Scrolls back to the first row.
    /// </summary>
    public void ResetPosition()
    {
        Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, 0);
        Layout(false);
    }

    /// <summary>
    /// Fills every shown cell again.
    /// </summary>
    public void Refresh()
    {
        Layout(true);
    }

    private void LateUpdate()
    {
        Layout(false);
    }

    private void Layout(bool refill)
    {
        int columns = Mathf.Max(1, constraintCount);
        int first = Mathf.Max(0, Mathf.FloorToInt(Content.anchoredPosition.y / RowHeight)) * columns;
        int pool = m_Cells.Count;
        for (int index = first; index < first + pool; ++index)
        {
            int slot = index % pool;
            GameObject cell = m_Cells[slot];
            bool show = index < m_Count;
            if (cell.activeSelf != show)
            {
                cell.SetActive(show);
            }
            if (!show)
            {
                m_CellIndex[slot] = -1;
                continue;
            }
            RectTransform rt = (RectTransform)cell.transform;
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0, 1);
            rt.anchoredPosition = new Vector2(index % columns * (cellSize.x + spacing.x), -(index / columns) * RowHeight);
            if (refill || m_CellIndex[slot] != index)
            {
                m_CellIndex[slot] = index;
                if (updateCallback != null)
                {
                    updateCallback(index, cell);
                }
            }
        }
    }
}
