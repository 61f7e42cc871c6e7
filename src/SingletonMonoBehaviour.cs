using UnityEngine;

/// <summary>
/// A scene singleton: the first instance that wakes up, or one found or created on demand.
/// Init runs once for the instance that registers.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    private static T s_Instance;

    public static bool HasInstance()
    {
        return s_Instance != null;
    }

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                var found = FindObjectOfType<T>();
                if (found != null)
                {
                    found.Register();
                }
                else
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    go.AddComponent<T>().Register();
                }
            }
            return s_Instance;
        }
    }

    private void Register()
    {
        if (s_Instance == null)
        {
            s_Instance = (T)this;
            Init();
        }
    }

    protected virtual void Awake()
    {
        Register();
    }

    protected virtual void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public virtual void Init()
    {
    }
}
