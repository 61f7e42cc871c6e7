/*
 * Inspector-filled list of named textures, looked up by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TextureContainer : MonoBehaviour
{
	[Serializable]
	public class TextureUnit
	{
		public string textureName;
		public Texture texture;
	}

	public List<TextureUnit> textureList = new List<TextureUnit>();
	// Use this for initialization
	void  Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Returns the first entry with an exactly matching name, or null when none does.
	/// </summary>
	public Texture GetTexture( string textureName )
	{
		foreach( TextureUnit unit in textureList )
		{
			if( unit.textureName == textureName )
			{
				return unit.texture;
			}
		}

		return null;
	}
}
