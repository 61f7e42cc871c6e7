/*
 * Forwards the Unity lifecycle events of its GameObject to Lua functions named in the inspector.
 * Awake fetches the script module from Driver once. Start, OnEnable, OnDisable, OnDestroy and
 * Update then each pass the GameObject to the matching function, and an empty name skips that
 * event.
 */
using UnityEngine;
using Framework;

public class GameObjectDoWithLua : MonoBehaviour
{
    //Lua方法 无参
    public string m_LuaStartFunction;
    public string m_LuaOnEnableFunction;
    public string m_LuaOnDisableFunction;
    public string m_LuaOnDestroyFunction;
    public string m_LuaUpdateFunction;

    ScriptModule m_ScriptModule;

    // Use this for initialization
    void Awake ()
	{
        // Fetched in Awake because Unity calls Awake before the first OnEnable, which may already
        // use this module.
        m_ScriptModule = Driver.Query<ScriptModule>();
    }

    void Start()
    {
        //调用Lua方法
        if(!string.IsNullOrEmpty(m_LuaStartFunction))
        {
            m_ScriptModule.CallLuaFunction(m_LuaStartFunction, gameObject);
        }
    }

	void OnEnable()
	{
		//调用Lua方法
		if(!string.IsNullOrEmpty(m_LuaOnEnableFunction))
		{
			m_ScriptModule.CallLuaFunction(m_LuaOnEnableFunction, gameObject);
		}
	}

	void OnDisable()
	{
		//调用Lua方法
		if(!string.IsNullOrEmpty(m_LuaOnDisableFunction))
		{
			m_ScriptModule.CallLuaFunction(m_LuaOnDisableFunction, gameObject);
		}
	}

	void OnDestroy()
	{
		//调用Lua方法
		if(!string.IsNullOrEmpty(m_LuaOnDestroyFunction))
		{
			m_ScriptModule.CallLuaFunction(m_LuaOnDestroyFunction, gameObject);
		}
	}

    // Update is called once per frame
    void Update ()
	{
        //调用Lua方法
        if(!string.IsNullOrEmpty(m_LuaUpdateFunction))
        {
            // Runs every frame while the name is set, so the Lua call costs once per frame.
            m_ScriptModule.CallLuaFunction(m_LuaUpdateFunction, gameObject);
        }
	}
}
