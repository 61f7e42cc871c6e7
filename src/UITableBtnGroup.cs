/*
 * Groups registered buttons by their group number, so a click affects only its own group. On a
 * click, every other button in that group is set unpressed and the clicked one pressed.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UITableBtnGroup : MonoBehaviour
{
	Dictionary<int, List<UITableBtnBase>> m_ListBtnDict = new Dictionary<int, List<UITableBtnBase>>();

	public void AddBtn(UITableBtnBase btn)
	{
		int group = btn.group;
		if (!m_ListBtnDict.ContainsKey (group)) {
			m_ListBtnDict.Add(group, new List<UITableBtnBase>());
		}
		
		List<UITableBtnBase> listBtn = m_ListBtnDict [group];
		if (!listBtn.Contains (btn))
						listBtn.Add (btn);
	}

	public void RemoveBtn(UITableBtnBase btn)
	{
		int group = btn.group;
		// Indexes the dictionary directly, so the button's group must already have been added by
		// AddBtn.
		List<UITableBtnBase> listBtn = m_ListBtnDict [group];
		if (listBtn.Contains (btn))
						listBtn.Remove (btn);
	}

	public void BtnClicked(UITableBtnBase clickedBtn)
	{
		int group = clickedBtn.group;
		if (m_ListBtnDict.ContainsKey (group))
						{
				List<UITableBtnBase> listBtn = m_ListBtnDict[ group ];
				for( int i = 0, imax = listBtn.Count; i < imax; ++i )
				{
					var btn = listBtn[i];
					if( btn == clickedBtn )
					{
						// The clicked button is skipped here, so Set below always receives false.
						continue;
					}

					btn.Set( btn == clickedBtn );
				}

				{
					// Pressed last, after the others are cleared. It is pressed even if it is not
					// in the list.
					clickedBtn.Set( true );
				}
			}
	}
}
