using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Disables the button while a cooldown runs and shows a background, a fill image and a countdown
/// text. When the countdown tween (without a text, the fill tween) finishes, it re-enables the
/// button and raises m_OnCoolDownFinish.
/// </summary>
public class UIButtonCoolDown : MonoBehaviour
{
        public Button m_Button;
        public Graphic m_ImageBg;
        public Graphic m_ImageCD;
        public Text m_TextCD;

        public Action m_OnCoolDownFinish;

		void Start ()
		{
            if (m_ImageBg != null)
            {
                m_ImageBg.gameObject.SetActive(false);
            }
            if (m_ImageCD != null)
            {
                m_ImageCD.gameObject.SetActive(false);
            }
            if (m_TextCD != null)
            {
                m_TextCD.gameObject.SetActive(false);
            }
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}

        public void SetCDCountDown(float cd)
        {
            // A cd of zero or less ends any cooldown at once: the button is enabled and the
            // overlays are hidden.
            bool isActive = cd > 0;
            if (m_Button != null)
            {
                m_Button.interactable = !isActive;
            }

            if (m_ImageBg != null)
            {
                m_ImageBg.gameObject.SetActive(isActive);
            }
            if (m_ImageCD != null)
            {
                m_ImageCD.gameObject.SetActive(isActive);

                TweenImageFillAmount tween = TweenImageFillAmount.Begin(m_ImageCD.gameObject, cd, 1, 0);
                // Without a countdown text the fill's finish ends the cooldown.
                if (isActive && m_TextCD == null)
                {
                    tween.SetOnFinished(OnCoolDown);
                }
            }
            if (m_TextCD != null)
            {
                m_TextCD.gameObject.SetActive(isActive);

                if (isActive)
                {
                    // The text shows the whole seconds left, rounded up, so 2.7 starts at 3; the
                    // count lasts cd and its finish calls OnCoolDown.
                    TweenTextCountDown tween = TweenTextCountDown.Begin(m_TextCD.gameObject, cd);
                    tween.SetOnFinished(OnCoolDown);
                }
                else
                {
                    TweenTextCountDown tween = m_TextCD.gameObject.GetComponent<TweenTextCountDown>();
                    if (tween != null)
                    {
                        // Drops pending finish callbacks so a cancelled countdown does not fire
                        // OnCoolDown later.
                        tween.onFinished.Clear();
                    }
                }

            }
        }

        void OnCoolDown()
        {
            if (m_Button != null)
            {
                m_Button.interactable = true;
            }

            if (m_ImageBg != null)
            {
                m_ImageBg.gameObject.SetActive(false);
            }
            if (m_TextCD != null)
            {
                m_TextCD.gameObject.SetActive(false);
            }

            if (m_OnCoolDownFinish != null)
            {
                m_OnCoolDownFinish();
            }
        }
}
