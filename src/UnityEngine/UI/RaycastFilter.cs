/*
 * A UI graphic that emits no geometry in play yet stays a raycast target, passing pointer clicks
 * to the OnClick delegate. In the editor, with m_PlaceHolder set and a texture present, it draws a
 * textured quad over its pixel-adjusted rect.
 */
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public class RaycastFilter : MaskableGraphic, UnityEngine.EventSystems.IPointerClickHandler
	{
		public System.Action OnClick;
		public bool m_PlaceHolder = false;

		protected RaycastFilter()
		{
			// Makes Unity call the VertexHelper overload of OnPopulateMesh.
			useLegacyMeshGeneration = false;
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			ShowPlaceholder(vh);
		}
		
		public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
		{
			if (OnClick != null)
			{
				OnClick();
			}
		}

		protected void ShowPlaceholder(VertexHelper vh)
		{
			if (m_PlaceHolder && Application.isEditor)
			{
				var texture = mainTexture;
				if (texture != null)
				{
					var outerUV = new Rect(0, 0, 1,1);
					var rect = GetPixelAdjustedRect();
					var v = new Vector4(rect.x, rect.y, rect.x + rect.width, rect.y + rect.height);
					Color col = color;
					// Add the 4 vertices
					vh.AddVert(new Vector3(v.x, v.y), col, new Vector2(outerUV.xMin, outerUV.yMin));
					vh.AddVert(new Vector3(v.x, v.w), col, new Vector2(outerUV.xMin, outerUV.yMax));
					vh.AddVert(new Vector3(v.z, v.w), col, new Vector2(outerUV.xMax, outerUV.yMax));
					vh.AddVert(new Vector3(v.z, v.y), col, new Vector2(outerUV.xMax, outerUV.yMin));

					// The vertices run bottom-left, top-left, top-right, bottom-right, so these
					// two triangles cover the rect.
					vh.AddTriangle(0, 1, 2);
					vh.AddTriangle(2, 3, 0);
				}

			}
		}
	}
}
