/*
 * Serializable pair of integer amounts added to the width and height of stretched content.
 */
using System;
using UnityEngine;
[Serializable()]
public class ContentSizePadding
{
    public int horizontalExpandSize;
    public int verticleExpandSize;
    #region constructors

    public ContentSizePadding()
    {
     horizontalExpandSize = 0;
        verticleExpandSize=0;
    }

    #endregion
}
