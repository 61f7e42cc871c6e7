/*
 * Tab-style button that registers with the nearest UITableBtnGroup while enabled and routes clicks
 * to it. The group then calls Set on the buttons in the same group number. Subclasses supply the
 * visuals through UpdateTableBtn.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public abstract class UITableBtnBase : MonoBehaviour, IPointerClickHandler
{	
	[SerializeField]
	[Header("是否在Start方法里执行UpdateTable")]
	bool executeStartState = true;

	private UITableBtnGroup m_BtnGroup;
	[HideInInspector]
	public UITableBtnGroup m_Group
	{
		get
		{
			if (m_BtnGroup == null)
			{
				m_BtnGroup = GetComponentInParent<UITableBtnGroup>();	
			}
			return m_BtnGroup;
		}
	}
	
	public int group;
	/// <summary>
	/// Not serialized, so it starts false and is only known after Start or Set.
	/// </summary>
	[System.NonSerialized]
	private bool state;
	[SerializeField]
	protected bool startActive;


	void Start()
	{
		if (executeStartState) 
		{
			// Applied directly rather than through Set, so the visuals update even when
			// `startActive` equals the current state.
			UpdateTableBtn (startActive);
			state = startActive;
		}
	}

	void OnEnable()
	{
		if (m_Group)
		{
			m_Group.AddBtn(this);
		}
	}	
	
	void OnDisable()
	{
		if (m_Group)
		{
			m_Group.RemoveBtn(this);
		}
	}

	public virtual void InvokeClick()
	{
		if (m_Group)
		{
			m_Group.BtnClicked(this);
		}
	}

	protected abstract void UpdateTableBtn (bool pressed);

	public void OnPointerClick (PointerEventData eventData)
	{
		InvokeClick();
	}

	/// <summary>
	/// Only calls UpdateTableBtn when the state actually changes.
	/// </summary>
	public void Set (bool pressed) {
		if (pressed != state)
		{
			UpdateTableBtn(pressed);
			state = pressed;
		}
	}
}
