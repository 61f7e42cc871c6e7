/*
 * Drives a FlexibleVerticalLoopLayout for testing: each addContent context-menu call grows the
 * item total by the next itemCellCount entry and relists it. Each refreshed cell gets a
 * chatItemTest that sizes it by its list index.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;
using System;

public class TestFlexibleLoopList : MonoBehaviour
{

    public FlexibleVerticalLoopLayout gird;
    public int[] itemCellCount;
    private int index = 0;
    private int total;
    void Start()
    {
        gird.updateCallback = (index, go) =>
        {
            Debug.Log("updateCallback:" + index);
            var ct = NGUITools.AddMissingComponent<chatItemTest>(go);
            ct.ResetSize(index);
        };
        gird.visibleCallback = (index) =>
        {
            Debug.Log("visiable:" + index);
        };
    }

    [ContextMenu("addContent")]
    void AddContent()
    {
        total += itemCellCount[index];
        gird.ListContent(total, false);
        index++;
    }
}

public class chatItemTest : MonoBehaviour
{
    /// <summary>
    /// Static, so every chatItemTest shares the cached sizes, keyed by list index.
    /// </summary>
    static Dictionary<int,Vector2> sizeDataDict = new Dictionary<int, Vector2>();
    RectTransform mRt;

    void Awake()
    {
        mRt = GetComponent<RectTransform>();
    }

    public void ResetSize(int index)
    {
        if (sizeDataDict.ContainsKey(index))
        {
            mRt.sizeDelta = sizeDataDict[index];
        }
        else
        {
            // Keeps the current width and picks a height from 10 to 299, because Next excludes its
            // upper bound.
            var size = Vector2.right * mRt.sizeDelta.x + Vector2.up * (new System.Random().Next(10,300));
            mRt.sizeDelta = size;
            sizeDataDict[index] = size;
        }
    }
}
