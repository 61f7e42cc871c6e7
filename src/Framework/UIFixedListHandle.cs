/*
 * Builds a scrolling list of equal-size cells on top of UILuaControlHandle. Create rebuilds the
 * content, grows a trial line until the viewport is filled or mEachLineCount is reached, adds one
 * spare line, then lets ResetPosition size the content along the scroll axis. mLines mirrors the
 * content's children, list i holding the cells of child i, and CreateLine keeps the two in step.
 * Check行宽 moves mLastFilledIndex forward and Refresh moves mFilledIndex, so the order of these
 * calls changes the sizes they produce.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;

namespace Framework
{
    /// <summary>
    /// 固宽格子listhandle：每个child在创建时即固定为同一尺寸
    /// </summary>
    public class UIFixedListHandle : UILuaControlHandle
    {

        /// <summary>
        /// Adds one new cell to line `line`. An index below mLines.Count reactivates that content
        /// child and appends the cell to its list. Any larger index builds a new line from the same
        /// prefab at the end of mContent, so an index past Count still adds only one line.
        /// </summary>
        private void CreateLine(int line)
        {
            Transform lineObj;
            GameObject go = Instantiate(mLinePrefab);
            if (line < mLines.Count)
            {
                mContent.GetChild(line).gameObject.SetActive(true);
                lineObj = mContent.GetChild(line);
                go.transform.SetParent(mContent.GetChild(line));
                mLines[line].Add(go);
            }
            else
            {
                List<GameObject> line2Add = new List<GameObject>();
                GameObject goLine = GUITool.CreateUI(mLinePrefab, mContent);
                UILuaControlHandle goHandle = goLine.GetComponent<UILuaControlHandle>();
                lineObj = goHandle.transform;
                go.transform.SetParent(lineObj);
                line2Add.Add(go);
                mLines.Add(line2Add);
            }
        }

        private float Check行宽()
        {
            float 行宽 = 0;

            for (int j = 0; j < mEachLineCount && mLastFilledIndex < mMaxCount; ++j)
                行宽 += mContentRect.GetChild(mLastFilledIndex++ / mEachLineCount).GetChild(j).GetComponent<RectTransform>().sizeDelta.x;
            行宽 += mConstraintCount * mSpacing_2;
            mContentRect.sizeDelta = new Vector2(行宽, mContentRect.sizeDelta.y);
            return 行宽;
        }

        public override void Create(string path, int count, Action<int, Transform> onItemVisiable)
        {
            GameObject linePrefab = mLinePrefab;
            base.Create(path, count, onItemVisiable);
            // The item prefab is still loading; the base calls Create again once it is in (at once
            // when it was loaded already, and that Create has laid the list out).
            if (mLinePrefab == null || mLinePrefab != linePrefab)
                return;

            int around = mContent.PaddingAreaAround();
            // 先试探创建一条，取得好各item大小
            mEnterPos = Vector2.zero;
            mScrollRect.normalizedPosition = Vector2.zero;

            mLines.Clear();
            GUITool.RecyleUI(mContentRect);
            CreateLine(0);
            float 行宽 = Check行宽();
            mBorderRect.RectTransformGetSize();
            // items cannot be empty
            if (0 >= mLines[0].Count)
            {
                mContentRect.sizeDelta = new Vector2(行宽, 0);
                return;
            }

            switch (mDirection)
            {
                case Direction.Horizontal:
                    while (mLines[0].Count * mLineModel.y + mConstraintCount * mSpacing_2 <= mBorderRect.sizeDelta.y)
                    {
                        if (mLines[0].Count >= mEachLineCount)
                        {
                            ++mEachLineCount;
                            Refresh();
                            break;
                        }
                        CreateLine(0);
                    }

                    // 再创建一行数据，预留一行给缓存用来计算滑动方向
                    if (!NoModel)
                    {
                        mFilledIndex = mMaxCount;
                        CreateLine(1);
                    }

                    ResetPosition();
                    break;

                case Direction.Vertical:
                    // The test reuses the width measured from the trial line. Each pass appends a
                    // one-cell line until the last line holds mEachLineCount cells; then that
                    // count grows and Refresh re-measures.
                    while (行宽 < mBorderRect.sizeDelta.x)
                    {
                        if (mLines[mLines.Count - 1].Count >= mEachLineCount)
                        {
                            ++mEachLineCount;
                            Refresh();
                            break;
                        }
                        CreateLine(mLines.Count);
                    }

                    // 创建竖方向的缓存数据行，预留一行给缓存用来计算滑动方向
                    if (!NoModel)
                    {
                        mFilledIndex = mMaxCount;
                        CreateLine(mLines.Count);
                    }

                    ResetPosition();
                    break;
            }
            mContentRect.PaddingAreaExpand(around);
        }

        /// <summary>
        /// 让 content 适应新的 child cell 数量
        /// </summary>
        public override void Refresh()
        {
            // Horizontal lists reset rows from mFilledIndex only while a full row still fits under
            // mMaxCount. Example: at index 0 with 3 per row, 7 items and 3 lines, rows 0 and 1 are
            // reset and the index ends at 6.
            switch (mDirection)
            {
                case Direction.Horizontal:
                    int row = 0;

                    for (; row < mLines.Count && mFilledIndex + mEachLineCount <= mMaxCount; ++row, mFilledIndex += mEachLineCount)
                        mContent.GetChild(row).ChildResetSiblingIndex();
                    break;

                case Direction.Vertical:
                    if (mLines.Count > 0)
                        Check行宽();
                    break;
            }
        }

        /// <summary>
        /// 刷新布局
        /// </summary>
        public override void ResetPosition()
        {
            int emptyCount;
            float repeatableWth, len;
            switch (mDirection)
            {
                case Direction.Horizontal:
                    emptyCount = mMaxCount - mLastFilledIndex;

                    // Integer division counts only full lines, so mEachLineCount must not be zero.
                    // Example: 10 items at 3 per line, height 100, spacing term 10, viewport 350
                    // and mLastFilledIndex 3 give len 300, above the 240 limit. The 7 empty slots
                    // leave a remainder, so the height becomes 200.
                    len = mLineModel.y * (mMaxCount / mEachLineCount);
                    repeatableWth = mBorderRect.sizeDelta.y - (mLineModel.y + mConstraintCount * mSpacing_2);
                    if (len < repeatableWth)
                        len = repeatableWth + mConstraintCount * mSpacing_2;
                    else if (emptyCount % mEachLineCount != 0)
                        len -= mLineModel.y;
                    mContentRect.sizeDelta = new Vector2(mBorderRect.sizeDelta.x, len);
                    break;

                case Direction.Vertical:
                    // emptyCount is read before Check行宽 advances mLastFilledIndex. That call also
                    // writes the content width, which this case then overwrites.
                    emptyCount = mMaxCount - mLastFilledIndex;

                    len = Check行宽();
                    repeatableWth = mBorderRect.sizeDelta.x - mLineModel.x;
                    if (len < repeatableWth)
                        len = repeatableWth + mConstraintCount * mSpacing_2;
                    else if (emptyCount % mEachLineCount != 0)
                        len -= mLineModel.x;
                    mContentRect.sizeDelta = new Vector2(len, mBorderRect.sizeDelta.y);
                    break;
            }
        }
    }
}
