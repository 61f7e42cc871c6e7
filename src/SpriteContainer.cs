/*
 * Inspector-filled list of named sprites, looked up by name at runtime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SpriteContainer : MonoBehaviour
{
	[Serializable]
	public class SpriteUnit
	{
		public string spriteName;
		public Sprite sprite;
	}
	public List<SpriteUnit> spriteList = new List<SpriteUnit>();
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Linear scan that returns the first entry whose name matches exactly, or null when none does.
	/// </summary>
	public Sprite GetSprite( string spriteName )
	{
		for( int i =0;i<spriteList.Count;i++ )
		{
			SpriteUnit unit = spriteList[i];
			if( unit.spriteName == spriteName )
			{
				return unit.sprite;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Context-menu action that copies each assigned sprite's asset name into its entry, skipping
	/// entries with no sprite.
	/// </summary>
	[ContextMenu("填充名称")]
	void FillSpriteName()
	{
		for( int i=0;i<spriteList.Count;i++ )
		{
			SpriteUnit unit = spriteList[i];
			if( unit.sprite != null )
				unit.spriteName = unit.sprite.name;
		}
	}
}
