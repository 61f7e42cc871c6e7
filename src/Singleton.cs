/// <summary>
/// A lazily created plain singleton; Destroy lets the next Instance create a new one.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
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
                s_Instance = new T();
                s_Instance.Init();
            }
            return s_Instance;
        }
    }

    protected virtual void Init()
    {
    }

    public virtual void Destroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }
}
