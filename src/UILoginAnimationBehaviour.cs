/*
 * Handles a button for Lua. Start hooks OnClickButton, which drops clicks that come closer
 * together than ClickTimeInterval, passes the object's name to the Lua OnClick function and plays
 * the configured sound. SetButtonAnimation adds a second listener that toggles the slide tweeners
 * forward or back and swaps the sprite. A forward play hides the fade nodes, and OnAnimationFinish
 * shows them again after a reverse play. Clear disposes the Lua function.
 */
using System;
using Framework;
using SLua;
using UnityEngine;
using UnityEngine.UI;

[CustomLuaClass]
public class UILoginAnimationBehaviour : UILuaControlHandle
{
	[DoNotToLua]
	public bool animationForward = true;

    public LuaFunction OnClick { get; set; }

    [SerializeField] private UITweener[] slideTweeners;
    [SerializeField] private GameObject[] fadeNodes;
    [SerializeField] private OverrideImage changeImgGo;
    private Button _control;

    [SerializeField] private Sprite normalSprite;
    [SerializeField] private Sprite pressSprite;
    /// <summary>
    /// Starts at DateTime.MinValue, so the first click always passes the interval check.
    /// </summary>
    private DateTime m_LastClickTime;

    private Button Control
    {
        get
        {
            if (_control == null)
            {
                _control = GetComponent<Button>();
            }
            return _control;
        }
    }

    [DoNotToLua]
    public override void Start()
    {
        base.Start();

        Control.onClick.AddListener(OnClickButton);
    }

    [DoNotToLua]
    public override void Clear()
    {
        base.Clear();

        if (OnClick != null)
        {
            OnClick.Dispose();
            OnClick = null;
        }
    }

    public float ClickTimeInterval = 0.5f;
    private void OnClickButton()
    {
        // Rejected clicks do not update the time. With clicks at 0.0, 0.3 and 0.6 seconds, the 0.3
        // click is dropped and the 0.6 click passes.
        if ((DateTime.Now - m_LastClickTime).TotalSeconds < ClickTimeInterval)
            return;

        m_LastClickTime = DateTime.Now;
        if (OnClick != null)
        {
           OnClick.call(gameObject.name);
        }
        PlayUISound();
    }

	private void OnBtnClick()
	{
        foreach (var tween in slideTweeners)
        {
            if (animationForward)
            {
                tween.PlayForward();
                // The sprite is set inside the loop, so with no slide tweeners it stays unchanged.
                changeImgGo.sprite = pressSprite;
            }
            else
            {
                tween.PlayReverse();
                changeImgGo.sprite = normalSprite;
            }
        }


        if (animationForward)
        {
            // Only a forward play hides the nodes, because the flag is still true here; after a
            // reverse play they wait for OnAnimationFinish.
            foreach (var go in fadeNodes)
            {
                go.SetActive(!animationForward);
            }
        }


        animationForward = !animationForward;
	}

    public void SetButtonAnimation()
	{
        // Each call adds one more listener, and every listener added runs OnBtnClick once per
        // click.
        Control.onClick.AddListener(OnBtnClick);
    }

    [DoNotToLua]
    public void OnAnimationFinish()
    {
        // This runs after the flag has flipped, so true here means the last play was reverse.
        if (animationForward)
        {
            foreach (var go in fadeNodes)
            {
                go.SetActive(true);
            }
        }
    }

    public int m_SoundID;
    private void PlayUISound()
    {
        // A sound ID of zero or less plays no sound.
        if (m_SoundID > 0)
        {
            LuaBridge.Instance.PlayUISound(m_SoundID);
        }
    }
    

}
