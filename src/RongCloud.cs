/*
 * Routes callbacks into Lua scripts. Each public method takes a single string, which is the shape
 * Unity's SendMessage can deliver to a MonoBehaviour. Each one looks up ScriptModule through
 * Driver.Query, fetches the Lua function whose name matches the method, and calls it with the
 * string unchanged. C# never parses the payload, so any JSON format is shared only between the
 * sender and the Lua side. Renaming a method or its Lua function breaks that link, because the two
 * names must match exactly.
 */
using UnityEngine;
using Framework;
using SLua;

public class RongCloud : MonoBehaviour
{
    /// <summary>
    /// ScriptModule.GetFunction keeps the function once it has found it, so a later redefinition
    /// in the scripts is not picked up.
    /// </summary>
    public void N2L_OnGetConversationList(string param)
    {
        // ScriptModule is queried on every callback rather than kept in a field, so the current
        // module instance is always used.
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("N2L_OnGetConversationList");
        func.call(param);
    }

    public void J2U_OnClearMessagesByUserID(string param)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnClearMessagesByUserID");
        func.call(param);
    }

    public void J2U_OnGetTotalUnReadCount(string param)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnGetTotalUnReadCount");
        func.call(param);
    }

    public void J2U_OnClearMessagesUnreadStatus(string param)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnClearMessagesUnreadStatus");
        func.call(param);
    }

    public void J2U_OnGetUnReadCountByUserID(string param)
    {
        // The log line runs before the lookup, so it is printed even if the Lua call does not go
        // through.
        Debug.Log("J2U_OnGetUnReadCountByUserID cc");
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnGetUnReadCountByUserID");
        func.call(param);
    }

    public void J2U_OnGetConversationLastestMsgIDByUserID(string param)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnGetConversationLastestMsgIDByUserID");
        func.call(param);
    }

    public void J2U_OnGetLastestMessageByUserID(string param)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnGetLastestMessageByUserID");
        func.call(param);
    }

    public void J2U_OnGetHistoryMessageByUserID(string param)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnGetHistoryMessageByUserID");
        func.call(param);
    }

    /// <summary>
    /// The message JSON is passed on as a raw string; Lua is left to decode it.
    /// </summary>
    public void J2U_OnSendMessageSuccess(string msgJsonData)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnSendMessageSuccess");
        func.call(msgJsonData);
    }

    public void J2U_OnReceiveMessage(string msgJsonData)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnReceiveMessage");
        func.call(msgJsonData);
    }

    /// <summary>
    /// The chat room id goes to Lua exactly as received.
    /// </summary>
    public void J2U_OnJoinChatRoom(string chatRoomId)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        LuaFunction func = module.GetFunction("J2U_OnJoinChatRoom");
        func.call(chatRoomId);
    }
}
