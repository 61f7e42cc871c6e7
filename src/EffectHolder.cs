/*
 * Gives Lua-exposed helpers that edit named children of an effect's GameObject. GetEffectHolder
 * fetches or attaches the component. Each setter looks the child up with MyUnityTool.FindChild,
 * logs an error and returns if it is absent, and otherwise changes a sprite, text, slider value or
 * active flag. Sprites arrive later, through the inherited LoadResource.
 */
using Framework;
using SLua;
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

[CustomLuaClass]
public class EffectHolder : Framework.ResourceLoader
{
	private void Start()
	{

	}

	private void Update()
	{

	}

	/// <summary>
	/// Reuses an existing EffectHolder, so repeated calls never stack components on one object.
	/// </summary>
	public static EffectHolder GetEffectHolder(GameObject go)
	{
		EffectHolder effectHolder = go.GetComponent<EffectHolder>();
		if (null == effectHolder)
		{
			effectHolder = go.AddComponent<EffectHolder>();
		}
		return effectHolder;
	}

	public void SetImageSpriteByName(string childName, string atlasName, string spriteName)
	{
		Transform child = MyUnityTool.FindChild(transform, childName);
		if (null == child)
		{
			Debug.LogErrorFormat("EffectHolder.SetImageSpriteByNam: childName {0} not exsit", childName);
			return;
		}

		// Runs once the atlas has loaded, so the sprite changes after this method returns; an
		// OverrideImage and an Image on the child both receive it when present.
		Action<Atlas> onLoad = (atlas) =>
		 {
			 var overImage = child.GetComponent<OverrideImage>();
			 var image = child.GetComponent<Image>();
			 if (null != overImage)
			 {
				 overImage.sprite = atlas.Get(spriteName);
			 }
			 if (null != image)
			 {
				 image.sprite = atlas.Get(spriteName);
			 }
		 };

		LoadResource(atlasName, onLoad);
	}

	public void SetTextContentByName(string childName, string text)
	{
		Transform child = MyUnityTool.FindChild(transform, childName);
		if (null == child)
		{
			Debug.LogErrorFormat("EffectHolder.SetImageSpriteByNam: childName {0} not exsit", childName);
			return;
		}

		var tex = child.GetComponent<Text>();
		tex.text = text;
	}

	public void SetSliderProgress(string childName, float value)
	{
		Transform child = MyUnityTool.FindChild(transform, childName);
		if (null == child)
		{
			Debug.LogErrorFormat("EffectHolder.SetImageSpriteByNam: childName {0} not exsit", childName);
			return;
		}
		var slider = child.GetComponent<Slider>();
		// Turned off so the slider only displays the value and cannot be dragged.
		slider.interactable = false;
		slider.value = value;
	}

	public void SetGameObjectAcive(string childName, bool active)
	{
		Transform child = MyUnityTool.FindChild(transform, childName);
		if (null == child)
		{
			Debug.LogErrorFormat("EffectHolder.SetImageSpriteByNam: childName {0} not exsit", childName);
			return;
		}
		child.gameObject.SetActive(active);
	}

	public void UpdateParentSortOrder()
	{
		// GetComponentInParent also checks this object itself, so the nearest helper up the
		// hierarchy is the one refreshed.
		UISortingOrderHelper parentHelper = gameObject.GetComponentInParent<UISortingOrderHelper>();
		parentHelper.UpdateSortingOrder();
	}
}
