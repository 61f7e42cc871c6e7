/*
 * A Text subclass that rebuilds the glyph mesh from the text generator's vertices, one four-vertex
 * quad per character. When pixel snapping needs an offset, quads are only scaled and shifted.
 * Otherwise each quad moves right by the summed widths of all earlier quads, then left by a
 * multiple of the average quad width that depends on the horizontal alignment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class TextArtFont : Text
{
	/// <summary>
	/// Reused buffer for one quad. It is flushed to the VertexHelper once its fourth vertex is
	/// written.
	/// </summary>
	UIVertex[] m_TempVerts = new UIVertex[4];
	/// <summary>
	/// Maps a character index to the summed quad widths, in generator pixels, up to and including
	/// that character.
	/// </summary>
	System.Collections.Generic.Dictionary<int, float> m_kDicCharSpace = new System.Collections.Generic.Dictionary<int, float>();
	protected override void OnPopulateMesh(VertexHelper toFill)
	{
		if (font == null)
		{
			return;
		}

		// We don't care if we the font Texture changes while we are doing our Update.
		// The end result of cachedTextGenerator will be valid for this instance.
		// Otherwise we can get issues like Case 619238.
		m_DisableFontTextureRebuiltCallback = true;

		Vector2 extents = rectTransform.rect.size;

		var settings = GetGenerationSettings(extents);
		cachedTextGenerator.Populate(text, settings);

		Rect inputRect = rectTransform.rect;

		// get the text alignment anchor point for the text in local space
		Vector2 textAnchorPivot = GetTextAnchorPivot(alignment);
		Vector2 refPoint = Vector2.zero;
		refPoint.x = (textAnchorPivot.x == 1 ? inputRect.xMax : inputRect.xMin);
		refPoint.y = (textAnchorPivot.y == 0 ? inputRect.yMin : inputRect.yMax);
		
		// Determine fraction of pixel to offset text mesh.
		Vector2 roundingOffset = PixelAdjustPoint(refPoint) - refPoint;

		IList<UIVertex> verts = cachedTextGenerator.verts;
		float unitsPerPixel = 1 / pixelsPerUnit;
		//Last 4 verts are always a new line...
		int vertCount = verts.Count - 4;
		toFill.Clear();
		m_kDicCharSpace.Clear();
		if (roundingOffset != Vector2.zero)
		{
			for (int i = 0; i < vertCount; ++i)
			{
				int tempVertsIndex = i & 3;
				m_TempVerts[tempVertsIndex] = verts[i];
				m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
				m_TempVerts[tempVertsIndex].position.x += roundingOffset.x;
				m_TempVerts[tempVertsIndex].position.y += roundingOffset.y;
				if (tempVertsIndex == 3)
				{
					toFill.AddUIVertexQuad(m_TempVerts);
				}
			}
		}
		else
		{
			float fTotalW = 0f;
			float fLastX =0f;
			for (int i = 0; i < vertCount; ++i)
			{
				int tempVertsIndex = i & 3;
				UIVertex vPos = verts[i];
				if (tempVertsIndex == 0)
				{
					fLastX = vPos.position.x;
				}
				else if (tempVertsIndex == 1)
				{
					// Glyph widths of 10, 12 and 8 give entries {0:10, 1:22, 2:30} and fTotalW 30,
					// so fSpace is 10.
					float fW = Mathf.Abs(vPos.position.x - fLastX);
					fTotalW += fW;
					int nCharIndex = i / 4;
                    float newSpace = 0f;
                    if (nCharIndex > 0)
                    {
                        newSpace = m_kDicCharSpace[nCharIndex-1];
                    }
                    else
                    {
                        newSpace = 0;
                    }
                    newSpace += fW;
                    m_kDicCharSpace.Add(nCharIndex, newSpace);
				}
			}
			float nCharNum = (vertCount / 4);
			float fSpace = fTotalW / nCharNum;
			float nMulityX = 0f;
			// With three characters, left alignment shifts by 0, right by 2 fSpace (20) and centre
			// by 1 fSpace (10). Any other pivot leaves nMulityX at 0.
			if (textAnchorPivot.x == 0)
			{
				nMulityX = 0f;
			}
			else if(textAnchorPivot.x == 1)
			{
				nMulityX = nCharNum-1;
			}
			else if(textAnchorPivot.x == 0.5f)
			{
				nMulityX = nCharNum / 2 - 0.5f;
			}
			for (int i = 0; i < vertCount; ++i)
			{
				int tempVertsIndex = i & 3;
				m_TempVerts[tempVertsIndex] = verts[i];
				m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
				int index = i / 4;
				// Character n is pushed right by the entry for character n-1. In the example the
				// second glyph moves 10 and the third 22, while the first stays put.
				index -=1;
				if (index < 0)
				{
				}
				else
				{
					float fAddSpace = m_kDicCharSpace[index];
					m_TempVerts[tempVertsIndex].position += new Vector3(fAddSpace * unitsPerPixel, 0f, 0f);
				}
				m_TempVerts[tempVertsIndex].position.x -= (nMulityX) * fSpace * unitsPerPixel;
				if (tempVertsIndex == 3)
				{
					toFill.AddUIVertexQuad(m_TempVerts);
				}
			}
		}

		// Reset only after the mesh is filled, so the whole generation runs with the callback
		// suppressed.
		m_DisableFontTextureRebuiltCallback = false;
	}
}
