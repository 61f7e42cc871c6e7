using System.Collections;

/// <summary>
/// Runs coroutines for code that is no MonoBehaviour, on an object that lasts across scenes.
/// </summary>
public class ScriptThread : SingletonMonoBehaviour<ScriptThread>
{
    public static void Start(IEnumerator routine)
    {
        Instance.StartCoroutine(routine);
    }

    public static void Stop(IEnumerator routine)
    {
        Instance.StopCoroutine(routine);
    }
}
