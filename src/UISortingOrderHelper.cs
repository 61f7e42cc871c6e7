/*
 * Applies a sorting order, plus `m_Offset`, to this object's Canvas or, lacking one, to every
 * Renderer beneath it. Static helpers let other code trigger the same update on an object, or copy
 * the order from the nearest parent Canvas.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class UISortingOrderHelper : MonoBehaviour
{
	public int m_SortingOrder;
	[Header("子Canvas或Renderer的order需要小于root canvas order的情况")]
	public int m_Offset;

	void Start ()
	{
		UpdateSortingOrder( m_SortingOrder );
	}

	[ContextMenu("UpdateSortingOrder")]
	public void UpdateSortingOrder()
	{
		UpdateSortingOrder( m_SortingOrder );
	}

	public void UpdateSortingOrder( int sortingOrder )
	{
		// The offset can be negative. For example, order 10 with offset -2 gives 8.
		sortingOrder = sortingOrder + m_Offset;
		Canvas canvas = GetComponent<Canvas>();
		// A Canvas on this object takes priority, and renderers are changed only when there is
		// none.
		if ( canvas != null )
		{
			canvas.sortingOrder = sortingOrder;
		} else
		{
			// Passing true includes inactive children, so they also get the order before being
			// shown.
			Renderer[] renderers = GetComponentsInChildren<Renderer>( true );
			if( renderers != null )
			{
				for( int i=0;i<renderers.Length;i++ )
				{
					Renderer renderer = renderers[i];
					renderer.sortingOrder = sortingOrder;
				}
			}

		}
	}

	public static void UpdateSortingOrder( Component comp )
	{
		UpdateSortingOrder( comp.gameObject );
	}

	/// <summary>
	/// Does nothing when the object carries no helper.
	/// </summary>
	public static void UpdateSortingOrder( GameObject go )
	{
		UISortingOrderHelper orderHelper = go.GetComponent<UISortingOrderHelper>();
		if ( orderHelper != null )
		{
			orderHelper.UpdateSortingOrder();
		}
	}
	public static void UpdateSortingOrderRefParentCanvas( GameObject go )
	{
		// The search starts at the parent, so a Canvas on `go` itself is skipped. `go` must have a
		// parent.
		Canvas canvas = go.transform.parent.GetComponentInParent<Canvas>();
		if (canvas == null)
		{
			Debug.LogError( "canvas is nil"+go.name );
			return;
		}
		int sortingOrder = canvas.sortingOrder;
		UISortingOrderHelper orderHelper = go.GetComponent<UISortingOrderHelper>();
		if ( orderHelper != null )
		{
			// Stores the parent's order so later parameterless updates reuse it.
			orderHelper.m_SortingOrder = sortingOrder; 
			orderHelper.UpdateSortingOrder();
		}else
		{
			Debug.LogError( "orderHelper is nil"+go.name );
		}
	}
}
