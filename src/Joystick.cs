using UnityEngine;

/// <summary>
/// The battle HUD's move joystick, as far as the battle reaches it: the "move forbidden" mark that
/// buffs which root the player show.
/// </summary>
public class Joystick : MonoBehaviour
{
    public static Joystick Instance = null;

    public GameObject m_MoveForbiden;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ShowMoveButtonForbiden(bool show)
    {
        m_MoveForbiden.SetActive(show);
    }
}
