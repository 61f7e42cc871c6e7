/*
 * Lets Lua call Java methods on the current Unity Android activity for RongCloud init, connect,
 * messaging, unread counts and conversation management. Each public method looks up
 * UnityPlayer.currentActivity, calls a Java method by name with the given arguments, and releases
 * both JNI handles through using. Every method returns void, so the message lists, counts and IDs
 * requested here are not handed back by these calls. The only state kept on the C# side is
 * testMsgId, which only the JSON test helper uses.
 */
using System;
using UnityEngine;
using SLua;
using System.Collections;
namespace Framework
{
    [CustomLuaClass]
    public class BlockCellNativeRongCloud
    {
        /// <summary>
        /// Counter stamped into each test message by PackMsg2JsonData4Test. It is static, so it
        /// starts at 1 and keeps climbing across calls for the life of the process.
        /// </summary>
        private static int testMsgId = 1;
        /// <summary>
        /// The length and element types of the object[] decide which Java method is matched. Here
        /// they are two strings, so the activity's AndroidRongCloudInit must take (String, String).
        /// </summary>
        public static void AndroidRongCloudInit(string appKey, string receiveObj)
        {
            // The class handle and the activity reference both wrap JNI references. The nested
            // using blocks release them in reverse order once the call returns, and every method
            // below repeats this pattern.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudInit", new object[] { appKey, receiveObj });
            }
        }

        public static void AndroidRongCloudConnect(string token)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudConnect", new object[] { token });
            }
        }

        public static void AndroidRongCloudDisConnect()
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudDisConnect");
            }

        }

        /// <summary>
        /// Builds a fake chat message as a Hashtable and serializes it with the toJson extension.
        /// msgDir comes from Random.Next(1, 3), whose upper bound is exclusive, so it is 1 or 2.
        /// msgID takes testMsgId and then increments it, so the first call yields 1 and the next
        /// yields 2.
        /// </summary>
        private static string PackMsg2JsonData4Test(string msg, int msgType, string senderID, string targetId, string senderUName, string senderImgIcon)
        {
            var jsonData = new Hashtable();

            jsonData.Add("conversationType", msgType);
            jsonData.Add("msgDir", new System.Random().Next(1, 3));
            jsonData.Add("msgID", testMsgId++);
            jsonData.Add("msgContent", msg);
            jsonData.Add("senderID", senderID);
            jsonData.Add("senderName", senderUName);
            jsonData.Add("senderHeadIcon", senderImgIcon);
            // Milliseconds since the Unix epoch as a double, measured from DateTime.Now; for
            // example, 1.5 seconds past the epoch gives 1500.0.
            jsonData.Add("sendTime", (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds * 1000);
            jsonData.Add("targetID", targetId);
            return jsonData.toJson();
        }

        /// <summary>
        /// The six values cross JNI in this order, with msgType as a Java int. Reordering them or
        /// changing a type would stop the name-and-signature lookup from matching the Java method.
        /// </summary>
        public static void AndroidRongCloudSendMessage(string msg,int msgType,string senderID, string targetId, string senderUName, string senderImgIcon)
        {

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudSendMessage", new object[] { msg,msgType,senderID,targetId,senderUName,senderImgIcon });
                Debug.Log("������������Ϣ");
            }
        }
        public static void AndroidRongCloudSetOnReceiveMsgListener()
        {

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudSetOnReceiveMsgListener");
            }

        }
        /// <summary>
        /// count travels as a Java int after the user ID string; the messages themselves are not
        /// returned by this method.
        /// </summary>
        public static void AndroidRongCloudGetLastestMessage(string userID, int count)
        {

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudGetLastestMessage", new object[] { userID, count });
            }


        }
        /// <summary>
        /// The three arguments go across as (String, int, int), with lastedMsgID between the user
        /// ID and the count.
        /// </summary>
        public static void AndroidRongCloudGetHistoryMessage(string userID, int lastedMsgID, int count)
        {
			
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudGetHistoryMessage", new object[] { userID, lastedMsgID, count });
            }

        }

        public static void AndroidRongCloudGetConversationLastestMsgIDByUserID(string targetID)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudGetConversationLastestMsgIDByUserID", new object[] { targetID });
            }
        }

        public static void AndroidRongCloudGetUnReadCountByUserID(string targetID)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudGetUnReadCountByUserID", new object[] { targetID });
            }

        }

        public static void AndroidRongCloudClearMessagesUnreadStatus(string targetID)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudClearMessagesUnreadStatus", new object[] { targetID });
            }
        }

        public static void AndroidRongCloudGetTotalUnReadCount()
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudGetTotalUnReadCount");
            }
        }

        public static void AndroidRongCloudClearMessagesByUserID(string userID)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("AndroidRongCloudClearMessagesByUserID", new object[] { userID });
            }
        }


        /// <summary>
        /// selectedID goes straight through Call's params array instead of an explicit object[];
        /// the Java side still receives a single String argument.
        /// </summary>
        public static void L2N_RongCloudGetConversationList(string selectedID)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("L2N_RongCloudGetConversationList", selectedID);
            }
        }

        public static void L2N_RongClouDeleteConversationByUserID(string userID)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("L2N_RongClouDeleteConversationByUserID", userID);
            }
        }



        /// <summary>
        /// chatRoomId is turned into a string before crossing JNI while msgCount stays an int, so
        /// the Java method is matched as (String, int). The Java method is named joinChatRoom,
        /// which differs from this C# name.
        /// </summary>
        public static void L2N_JoinChatRoom(int chatRoomId, int msgCount)
        {		
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("joinChatRoom", chatRoomId.ToString(),msgCount);
            }
		}

    }
}
