/*
 * Forwards battle requests to the Lua functions named "LuaBridge." plus a name, through the
 * ScriptModule held by the Driver. Each call gives null when no such module is registered.
 */
using Framework;

/// <summary>
/// The battle's calls into the Lua scripts, each one a function of the Lua table LuaBridge.
/// </summary>
public class LuaBridge : Singleton<LuaBridge>
{
    private static object Call(string name, object arg)
    {
        var module = Driver.Query<ScriptModule>();
        if (module == null)
        {
            return null;
        }
        // A null arg selects the overload that takes no argument.
        return arg == null ? module.CallLuaFunction("LuaBridge." + name) : module.CallLuaFunction("LuaBridge." + name, arg);
    }

    private static float CallFloat(string name, object arg)
    {
        var ret = Call(name, arg);
        // The result goes through double because a boxed value can only be unboxed as its exact
        // type. A result boxed as any other type throws InvalidCastException, and a null result
        // gives 0.
        return ret == null ? 0 : (float)(double)ret;
    }

    public void PlayUISound(int soundID)
    {
        Call("PlayUISound", soundID);
    }

    public void PlaySceneSound(int soundID)
    {
        Call("PlaySceneSound", soundID);
    }

    public string GetLanguageText(int textID)
    {
        return Call("GetLanguageText", textID) as string;
    }

    public float GetSceneCameraOrthographicSizeByRadius(float radius)
    {
        return CallFloat("GetSceneCameraOrthographicSizeByRadius", radius);
    }

    public float GetSceneCameraOrthographicStartSize()
    {
        return CallFloat("GetSceneCameraOrthographicStartSize", null);
    }
}
