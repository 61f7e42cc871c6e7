#define ANDROID
using System;

#if PHOTON_ENABLE
using Photon;
#endif
using UnityEngine;
using gcloud_voice;
using SLua;

[CustomLuaClass]
public class GCVoice
{
    static IGCloudVoice.QuitRoomCompleteHandler m_kQuitRoomCompleteHandler;

    // 初始化
    public GCVoice()
    {
    }

    // 初始化
    public static int Init()
    {
        return GCloudVoice.GetEngine().Init();
    }

    // 设置 ID
    public static int SetAppInfo(string appID, string appKey, string openID)
    {
        Debug.Log("SeAppInfoopenID====  "+ openID);
        Debug.Log("SeAppInfoappID====  "+ appID);
        Debug.Log("SeAppInfoappKey====  "+ (string.IsNullOrEmpty(appKey) ? string.Empty : "***"));
        return GCloudVoice.GetEngine().SetAppInfo(appID,appKey,openID);
    }

    // 禁用
    public static void ForbidPlayerVoice(int playerID, bool forbid)
    {
        Debug.Log("Forbid: "+playerID+"  "+forbid);
        GCloudVoice.GetEngine().ForbidMemberVoice(playerID, forbid);
    }

    public static void GCVoiceMode(LuaTable tab)
    {
        tab["RealTime"] = (int)GCloudVoiceMode.RealTime;
        tab["Messages"] = (int)GCloudVoiceMode.Messages;
        tab["Translation"] = (int)GCloudVoiceMode.Translation;
    }

    // 设置 模式
    public static int SetMode(gcloud_voice.GCloudVoiceMode mode)
    {
        return GCloudVoice.GetEngine().SetMode(mode);
    }

    public static int EnableLog(bool enable)
    {
        return GCloudVoice.GetEngine().EnableLog(enable);
    }

    public static void ClearOnMemberVoice()
    {
        Debug.Log("=ClearOnMemberVoice=1");
        GCloudVoice.GetEngine().OnMemberVoice -= GCloudVoice.GetEngine().POnMemberVoiceHandler;
        GCloudVoice.GetEngine().POnMemberVoiceHandler = null;
        Debug.Log("=ClearOnMemberVoice=1");
    }

    // 监听
    public static void OnMemberVoice(LuaFunction func)
    {
        IGCloudVoice.MemberVoiceHandler memberVoiceHandler = delegate (int[] members, int count)
        {
            if (func == null) return;
            string memberStr = string.Empty;
            for (int i = 0; i < members.Length; i++)
            {
                memberStr += members[i] + ":";
            }
            func.call(null, memberStr, count);
        };
        GCloudVoice.GetEngine().OnMemberVoice -= GCloudVoice.GetEngine().POnMemberVoiceHandler;
        GCloudVoice.GetEngine().OnMemberVoice += memberVoiceHandler;
        GCloudVoice.GetEngine().POnMemberVoiceHandler = memberVoiceHandler;
    }

    // 打开麦克风
    public static int OpenMic()
    {
        return GCloudVoice.GetEngine().OpenMic();
    }

    // 关闭麦克风
    public static int CloseMic()
    {
        return GCloudVoice.GetEngine().CloseMic();
    }

    // 打开扬声器
    public static int OpenSpeaker()
    {
        return GCloudVoice.GetEngine().OpenSpeaker();
    }

    // 关闭扬声器
    public static int CloseSpeaker()
    {
        return GCloudVoice.GetEngine().CloseSpeaker();
    }

    // 加入国战房间
    public static int JoinNationalRoom(string roomID, int timeout)
    {
        Debug.Log("JoinNationalRoom "+roomID + "  "+timeout);
        return GCloudVoice.GetEngine().JoinNationalRoom(roomID, GCloudVoiceRole.ANCHOR, timeout);
    }

    // 加入团队房间
    public static int JoinTeamRoom(string roomID, int timeout)
    {
        return GCloudVoice.GetEngine().JoinTeamRoom(roomID, timeout);
    }

    // 退出团队/国战
    public static int QuitRoom(string roomID, int timeout)
    {
        Debug.Log("QuitRoom: " + roomID + "   "+timeout);
        return GCloudVoice.GetEngine().QuitRoom(roomID, timeout);
    }

    // 轮训
    public static int Poll()
    {
        IGCloudVoice engineInstance = GCloudVoice.GetEngine();
        int ret = -100;
        if (engineInstance != null)
        {
            ret = engineInstance.Poll();
        }
        return ret;
    }

    // 监听
    public static void OnJoinRoomComplete(LuaFunction func)
    {
        IGCloudVoice.JoinRoomCompleteHandler joinRoomCompleteHandler = delegate (IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
        {
            if (func == null) return;
            func.call(null, code, roomName, memberID);
            GCloudVoice.GetEngine().OnJoinRoomComplete -= GCloudVoice.GetEngine().POnJoinRoomComplete;
            func.Dispose();
            func = null;
        };
        GCloudVoice.GetEngine().OnJoinRoomComplete += joinRoomCompleteHandler;
        GCloudVoice.GetEngine().POnJoinRoomComplete = joinRoomCompleteHandler;
    }
    
    // 监听
    public static void OnQuitRoomComplete(LuaFunction func)
    {
        GCloudVoice.GetEngine().OnQuitRoomComplete -= m_kQuitRoomCompleteHandler;
        m_kQuitRoomCompleteHandler = delegate (IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
        {
            Debug.Log("============== OnQuitRoomComplete ret=" + code + " roomName:" + roomName + " memberID:" + memberID);
        };
        GCloudVoice.GetEngine().OnQuitRoomComplete += m_kQuitRoomCompleteHandler;
        Debug.Log("Set OnQuitRoomComplete Delegate");

    }

}
