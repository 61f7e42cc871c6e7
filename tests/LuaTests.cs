/*
 * Boots the script module from folders under the test data's Lua directory and checks how C# and
 * Lua work together. The tests cover running main and require, calling Lua functions by dotted
 * name, and the bindings exposed to Lua. They also cover coroutine helpers that resume on later
 * frames, decrypting a text asset, and a component forwarding its lifecycle events to named Lua
 * functions. Each test starts a fresh scene through Start, then reads what the scripts stored in
 * global tables through GetValue.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Framework;
using SLua;
using UnityEngine;
using Xunit;

public class LuaTests
{
    /// <summary>
    /// Starts a scene on the given Lua folder and optional bundle directory, and sets the config's
    /// preload list, an empty array when none is given, never null. It then returns the script
    /// module the driver holds.
    /// </summary>
    private static ScriptModule Start(string folder, string bundlesDir = null, string[] preload = null)
    {
        TestScene.Start(Path.Combine(TestScene.DataDir, "Lua", folder), c => c._preloadResources = preload ?? new string[0], bundlesDir);
        return Driver.Query<ScriptModule>();
    }

    [Fact]
    public void BootRunsMainFromTheEncryptedBundleAndRequireFindsTheOtherScripts()
    {
        var lua = Start("calls");
        // Lua numbers come back to C# as double, so expected values are written as 42.0.
        Assert.Equal(42.0, lua.GetValue("Game.started"));
        Assert.Equal(42.0, lua.GetValue("Game.sameAnswer"));
    }

    [Fact]
    public void CSharpCallsLuaFunctionsByDottedNames()
    {
        var lua = Start("calls");
        lua.CallLuaFunction("LoginManager.NativeCallLogout");
        // Called twice so the counter shows each call runs the function, giving 2 rather than 1.
        lua.CallLuaFunction("LoginManager.NativeCallLogout");
        Assert.Equal(2.0, lua.GetValue("LoginManager.logouts"));
        // The results 1, 3 and 6 show every extra argument is passed through to Sum.
        Assert.Equal(1.0, lua.CallLuaFunction("LoginManager.Sum", 1));
        Assert.Equal(3.0, lua.CallLuaFunction("LoginManager.Sum", 1, 2));
        Assert.Equal(6.0, lua.CallLuaFunction("LoginManager.Sum", 1, 2, 3));
        // The same delegate both times, so lookups by name are cached.
        Assert.Same(lua.GetFunction("LoginManager.Sum"), lua.GetFunction("LoginManager.Sum"));
        // A name with no Lua function answers null rather than throwing.
        Assert.Null(lua.CallLuaFunction("LoginManager.Missing"));

        lua.DoString("Game.fromString = 'ok'");
        Assert.Equal("ok", lua.GetValue("Game.fromString"));
        var table = lua.NewTable();
        table["k"] = "v";
        Assert.Equal("v", table["k"]);
    }

    [Fact]
    public void BindingsAnswerFromLuaAndAWrongArgumentIsALuaError()
    {
        var lua = Start("bindings", Path.Combine(TestScene.DataDir, "Framework", "Bundles"));
        Assert.Equal(true, lua.GetValue("Results.name"));
        Assert.Equal(false, lua.GetValue("Results.badName"));
        Assert.Equal(true, lua.GetValue("Results.password"));
        Assert.Equal(false, lua.GetValue("Results.badPassword"));
        Assert.Equal((double)LogType.Error, lua.GetValue("Results.error"));
        Assert.Equal((double)LogType.Exception, lua.GetValue("Results.exception"));
        Assert.Equal(false, lua.GetValue("Results.iphoneX"));
        Assert.Null(lua.GetValue("Results.deviceID"));
        Assert.Equal(true, lua.GetValue("Results.wrongArgument"));
        Assert.Equal(0.25, lua.GetValue("Results.interval"));
        Assert.Equal(true, lua.GetValue("Results.enabled"));
        Assert.Equal(false, lua.GetValue("Results.disabled"));
        Assert.Equal(true, lua.GetValue("Results.reflected"));
        Assert.Equal(true, lua.GetValue("Results.badSet"));
        Assert.True(TestScene.RunUntil(() => lua.GetValue("Results.loaded") != null));
        Assert.Equal("box(Clone)", lua.GetValue("Results.loaded"));
        Assert.Equal(1.0, lua.GetValue("Results.children"));
        // The id stored by Lua is a Lua number, hence the cast through double. Two frames after
        // the destroy, the resource module's ToString no longer lists the prefab.
        ResourceHelper.Instance.DestroyGameObjectInstance((int)(double)lua.GetValue("Results.id"));
        EngineLoop.RunFrames(2);
        Assert.DoesNotContain("prefab/box", Driver.Query<ResourceModule>().ToString());
    }

    [Fact]
    public void EngineAndGameTypesAreNamedFromTheStartAndTakeArgumentsAsSLuaGivesThem()
    {
        Start("engine");
        // The module is queried afresh on each poll, and the wait ends only when installing is
        // done and the script has recorded the argument "again".
        Assert.True(TestScene.RunUntil(() => Driver.Query<ScriptModule>() is ScriptModule m && m.IsInstallingDone()
            && "again".Equals(m.GetValue("Results.arg"))));
        var lua = Driver.Query<ScriptModule>();
        Assert.Equal(1.0, lua.GetValue("Results.doubles"));
        Assert.Equal((double)Driver.LuaStateStartParam.CheckResFail, lua.GetValue("Results.nested"));
        Assert.Equal(true, lua.GetValue("Results.byName"));
        Assert.Equal(true, lua.GetValue("Results.byType"));
        Assert.Equal(10.0, lua.GetValue("Results.y"));
        Assert.Equal(32.0, lua.GetValue("Results.mask"));
        EngineLoop.RunFrame();
        // The layer is read after one more frame; the object made from Lua is expected to have
        // layer 5 by then.
        Assert.Equal(5, GameObject.Find("made").layer);
    }

    [Fact]
    public void WaitAndNextResumeTheCallingCoroutineLaterOnTheMainThread()
    {
        var errors = new List<string>();
        Application.LogCallback onLog = (text, stack, type) => errors.Add(text);
        Application.logMessageReceived += onLog;
        var lua = Start("coroutines");
        // Right after the start only the steps that run at once are recorded; the next and wait
        // continuations come on later frames.
        Assert.Equal(new object[] { "start", "main done" }, Steps(lua));
        Assert.Equal(false, lua.GetValue("OutsideOk"));
        Assert.Contains("coroutine", (string)lua.GetValue("OutsideMessage"));
        // Two frames let the coroutine resumed by next record its third step.
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();
        Assert.Equal("next", Steps(lua)[2]);
        Application.logMessageReceived -= onLog;
        // The error raised in a coroutine is logged with its chunk:line prefix and a stack
        // traceback naming the enclosing function.
        Assert.Contains(errors, e => e.StartsWith("main:13: boom\nstack traceback:") && e.Contains("main:13: in function <main:11>"));
        // The wait step is the last to finish, making four steps, so it gets its own limit.
        Assert.True(TestScene.RunUntil(() => Steps(lua).Count == 4, 2));
        Assert.Equal("waited", Steps(lua)[3]);
    }

    /// <summary>
    /// Collects the values of the global Steps table in the order the LuaTable enumerator yields
    /// them; the tests index into the list by position.
    /// </summary>
    private static List<object> Steps(ScriptModule lua)
    {
        var steps = new List<object>();
        foreach (var pair in (LuaTable)lua.GetValue("Steps"))
        {
            steps.Add(pair.value);
        }
        return steps;
    }

    [Fact]
    public void GuessDecryptsATextAssetAndItsFailuresAreLuaErrors()
    {
        var bundles = Path.Combine(TestScene.NewWorkDir(), "Bundles");
        var folder = Path.Combine(bundles, "text", "secret");
        Directory.CreateDirectory(folder);
        // Encrypts UTF-8 text with DES in ECB mode under the game's key and IV and stores it as
        // secret.bytes under text/secret, so preloading "text/secret" finds it.
        using (var des = DES.Create())
        {
            des.Mode = CipherMode.ECB;
            var plain = Encoding.UTF8.GetBytes("秘密 text");
            File.WriteAllBytes(Path.Combine(folder, "secret.bytes"), des.CreateEncryptor(Setting.KEY, Setting.IV).TransformFinalBlock(plain, 0, plain.Length));
        }
        var lua = Start("guess", bundles, new[] { "text/secret" });
        Assert.Equal("秘密 text", lua.GetValue("Secret"));
        // A missing asset makes guess raise a Lua error whose message contains "guess failed!",
        // which the script records in MissingOk and MissingMessage.
        Assert.Equal(false, lua.GetValue("MissingOk"));
        Assert.Contains("guess failed!", (string)lua.GetValue("MissingMessage"));
    }

    [Fact]
    public void GameObjectDoWithLuaCallsItsNamedLuaFunctions()
    {
        var lua = Start("dowithlua");
        var go = new GameObject("hooked");
        // The object starts inactive so the hook names are set before OnEnable and Start fire.
        // Unity runs OnEnable during AddComponent on an active object, which would happen before
        // the names were set.
        go.SetActive(false);
        var hooks = go.AddComponent<GameObjectDoWithLua>();
        hooks.m_LuaStartFunction = "Hooks.Start";
        hooks.m_LuaOnEnableFunction = "Hooks.OnEnable";
        hooks.m_LuaOnDisableFunction = "Hooks.OnDisable";
        hooks.m_LuaOnDestroyFunction = "Hooks.OnDestroy";
        hooks.m_LuaUpdateFunction = "Hooks.Update";
        go.SetActive(true);
        // Two frames give one Start and two Updates; disabling and then destroying give one
        // OnDisable and one OnDestroy.
        EngineLoop.RunFrames(2);
        go.SetActive(false);
        Object.DestroyImmediate(go);
        Assert.Equal("hooked", lua.GetValue("Calls.name"));
        Assert.Equal(1.0, lua.GetValue("Calls.Start"));
        Assert.Equal(1.0, lua.GetValue("Calls.OnEnable"));
        Assert.Equal(2.0, lua.GetValue("Calls.Update"));
        Assert.Equal(1.0, lua.GetValue("Calls.OnDisable"));
        Assert.Equal(1.0, lua.GetValue("Calls.OnDestroy"));
    }
}
