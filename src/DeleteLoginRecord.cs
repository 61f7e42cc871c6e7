/*
 * On start, deletes the saved username, password and login record entries from PlayerPrefs.
 */
using UnityEngine;

public class DeleteLoginRecord : MonoBehaviour
{
    private void Start()
    {
        string registerKey = "Username";
        string registerPwd = "Password";
        PlayerPrefs.DeleteKey(registerKey);
        PlayerPrefs.DeleteKey(registerPwd);
        PlayerPrefs.DeleteKey("LoginRecord");
    }
}
