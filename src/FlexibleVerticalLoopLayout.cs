using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recycling vertical list of items of differing heights on a scroll content (this object,
/// under its viewport). An item coming into view is filled by updateCallback(index, item), then
/// measured (its height as the callback left it) and announced by visibleCallback(index).
/// </summary>
public class FlexibleVerticalLoopLayout : MonoBehaviour
{
    public GameObject _prefab;
    public Action<int, GameObject> updateCallback;
    public Action<int> visibleCallback;
    public float spacing;

    private int m_Count;
    private readonly List<float> m_Heights = new List<float>();
    private readonly Dictionary<int, GameObject> m_Shown = new Dictionary<int, GameObject>();
    private readonly Stack<GameObject> m_Pool = new Stack<GameObject>();

    private RectTransform Content
    {
        get { return (RectTransform)transform; }
    }

    private float ViewHeight
    {
        get
        {
            RectTransform viewport = transform.parent as RectTransform;
            return viewport != null ? viewport.rect.height : 0;
        }
    }

    /// <summary>
    /// Lists count items (the ones already measured keep their heights).
    /// </summary>
    public void ListContent(int count, bool scrollToBottom)
    {
        m_Count = count;
        while (m_Heights.Count < count)
        {
            m_Heights.Add(((RectTransform)_prefab.transform).sizeDelta.y);
        }
        m_Heights.RemoveRange(count, m_Heights.Count - count);
        Layout();
        if (scrollToBottom)
        {
            ScrollToBottom();
        }
    }

    public void ScrollToBottom()
    {
        Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, Mathf.Max(0, Content.rect.height - ViewHeight));
        Layout();
    }

    /// <summary>
    /// Empties the list and scrolls back to the top.
    /// </summary>
    public void Reset()
    {
        m_Count = 0;
        m_Heights.Clear();
        Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, 0);
        Layout();
    }

    private void LateUpdate()
    {
        Layout();
    }

    private void Layout()
    {
        float top = Content.anchoredPosition.y;
        float bottom = top + ViewHeight;
        float y = 0;
        for (int i = 0; i < m_Count; ++i)
        {
            bool visible = y + m_Heights[i] >= top && y <= bottom;
            GameObject item;
            bool shown = m_Shown.TryGetValue(i, out item);
            if (visible && !shown)
            {
                item = m_Pool.Count > 0 ? m_Pool.Pop() : Instantiate(_prefab);
                item.transform.SetParent(transform, false);
                item.SetActive(true);
                m_Shown[i] = item;
                if (updateCallback != null)
                {
                    updateCallback(i, item);
                }
                m_Heights[i] = ((RectTransform)item.transform).sizeDelta.y;
                if (visibleCallback != null)
                {
                    visibleCallback(i);
                }
            }
            else if (!visible && shown)
            {
                item.SetActive(false);
                m_Shown.Remove(i);
                m_Pool.Push(item);
            }
            if (visible)
            {
                RectTransform rt = (RectTransform)item.transform;
                rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0, 1);
                rt.anchoredPosition = new Vector2(0, -y);
            }
            y += m_Heights[i] + spacing;
        }
        // Items past the count (after a shorter ListContent or Reset) go back to the pool.
        List<int> stale = new List<int>();
        foreach (int index in m_Shown.Keys)
        {
            if (index >= m_Count)
            {
                stale.Add(index);
            }
        }
        foreach (int index in stale)
        {
            m_Shown[index].SetActive(false);
            m_Pool.Push(m_Shown[index]);
            m_Shown.Remove(index);
        }
        Content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(0, y - spacing));
    }
}
