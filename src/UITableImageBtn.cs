/*
 * Shows a tab's state by swapping between the normal and pressed sprites on this object's Image
 * and OverrideImage, whichever exist. It also tints an optional additional OverrideImage with the
 * matching colour.
 */
using UnityEngine;
using UnityEngine.UI;
public class UITableImageBtn : UITableBtnBase
{
	private UnityEngine.UI.Image m_Image;
	[SerializeField]
	public Sprite m_NormalSprite;
	[SerializeField]
	public Sprite m_PressedSprite;

	private OverrideImage m_OverrideImage;

	[SerializeField]
	OverrideImage m_kAddditionalImage;
	[SerializeField]
	private Color m_kAdditionalImageColorNormal = Color.white;
	[SerializeField]
	private Color m_kAdditionalImageColorPressed = Color.white;

	void Awake ()
	{
		// Either component may be missing, and each one is null-checked before use.
		m_Image = GetComponent<UnityEngine.UI.Image>();
		m_OverrideImage = GetComponent<OverrideImage>();
	}

	void ShowPressedImage()
	{
		if (m_Image)
		{
			m_Image.sprite = m_PressedSprite;
		}

		if( m_OverrideImage )
		{
			m_OverrideImage.sprite = m_PressedSprite;
		}
	}

	/// <summary>
	/// Adds no behaviour of its own and only forwards to the group through the base class.
	/// </summary>
	public override void InvokeClick()
	{
		base.InvokeClick();
	}

	void ShowNormalImage()
	{
		if (m_Image)
		{
			m_Image.sprite = m_NormalSprite;
		}
		if( m_OverrideImage )
		{
			m_OverrideImage.sprite = m_NormalSprite;
		}
	}

	/// <summary>
	/// Called by the base class on Start and whenever Set changes the state. The sprite and the
	/// tint are switched together.
	/// </summary>
	protected override void UpdateTableBtn (bool pressed)
	{
		if (pressed)
		{
			ShowPressedImage();

			if( m_kAddditionalImage != null )
				m_kAddditionalImage.color = m_kAdditionalImageColorPressed;
		}
		else
		{
			ShowNormalImage();

			if( m_kAddditionalImage != null )
				m_kAddditionalImage.color = m_kAdditionalImageColorNormal;
		}
	}
}
