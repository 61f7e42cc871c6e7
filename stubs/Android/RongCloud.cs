// Stand-in for the RongCloud chat client on the Android side: a local message store answering the activity's RongCloud methods with J2U_*/N2L_* replies.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace AndroidNative
{
    internal static class RongCloud
    {
        private static readonly List<Dictionary<string, object>> s_messages = new List<Dictionary<string, object>>();
        private static bool s_connected;
        private static int s_lastId;

        private static IEnumerable<Dictionary<string, object>> With(string target)
        {
            return s_messages.Where(m => (string)m["targetID"] == target).Reverse();
        }

        private static string Json(object o)
        {
            return JsonSerializer.Serialize(o);
        }

        internal static bool Call(string method, object[] a)
        {
            lock (s_messages)
            {
                switch (method)
                {
                    case "AndroidRongCloudConnect":
                        s_connected = true;
                        break;
                    case "AndroidRongCloudDisConnect":
                        s_connected = false;
                        break;
                    case "AndroidRongCloudSetOnReceiveMsgListener":
                        break;
                    case "AndroidRongCloudSendMessage":
                        if (!s_connected)
                            break;
                        var msg = new Dictionary<string, object>
                        {
                            { "conversationType", a[1] }, { "msgDir", 1 }, { "msgID", ++s_lastId }, { "msgContent", a[0] }, { "senderID", a[2] },
                            { "senderName", a[4] }, { "senderHeadIcon", a[5] }, { "sendTime", System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "targetID", a[3] },
                        };
                        s_messages.Add(msg);
                        Activity.Reply("J2U_OnSendMessageSuccess", Json(msg));
                        break;
                    case "AndroidRongCloudGetLastestMessage":
                        Activity.Reply("J2U_OnGetLastestMessageByUserID", Json(With((string)a[0]).Take((int)a[1])));
                        break;
                    case "AndroidRongCloudGetHistoryMessage":
                        Activity.Reply("J2U_OnGetHistoryMessageByUserID", Json(With((string)a[0]).Where(m => (int)m["msgID"] < (int)a[1]).Take((int)a[2])));
                        break;
                    case "AndroidRongCloudGetConversationLastestMsgIDByUserID":
                        Activity.Reply("J2U_OnGetConversationLastestMsgIDByUserID", (With((string)a[0]).Select(m => (int)m["msgID"]).FirstOrDefault(-1)).ToString());
                        break;
                    case "AndroidRongCloudGetUnReadCountByUserID":
                    case "AndroidRongCloudGetTotalUnReadCount":
                        // Only sent messages are stored (nothing arrives from a server), and those are never unread.
                        Activity.Reply(method == "AndroidRongCloudGetTotalUnReadCount" ? "J2U_OnGetTotalUnReadCount" : "J2U_OnGetUnReadCountByUserID", "0");
                        break;
                    case "AndroidRongCloudClearMessagesUnreadStatus":
                        Activity.Reply("J2U_OnClearMessagesUnreadStatus", (string)a[0]);
                        break;
                    case "AndroidRongCloudClearMessagesByUserID":
                    case "L2N_RongClouDeleteConversationByUserID":
                        s_messages.RemoveAll(m => (string)m["targetID"] == (string)a[0]);
                        if (method == "AndroidRongCloudClearMessagesByUserID")
                            Activity.Reply("J2U_OnClearMessagesByUserID", (string)a[0]);
                        break;
                    case "L2N_RongCloudGetConversationList":
                        var latest = s_messages.AsEnumerable().Reverse().GroupBy(m => (string)m["targetID"]).Select(g => g.First());
                        Activity.Reply("N2L_OnGetConversationList", Json(latest));
                        break;
                    case "joinChatRoom":
                        Activity.Reply("J2U_OnJoinChatRoom", (string)a[0]);
                        break;
                    default:
                        return false;
                }
                return true;
            }
        }
    }
}
