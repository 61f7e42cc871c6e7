// Stand-in for the RongCloud chat client on the Android side: a local message store answering the activity's RongCloud methods with J2U_*/N2L_* replies to the receiver named at init; a message to oneself comes back as received.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace AndroidNative
{
    internal static class RongCloud
    {
        private static readonly List<Dictionary<string, object>> s_messages = new List<Dictionary<string, object>>();
        private static readonly HashSet<Dictionary<string, object>> s_unread = new HashSet<Dictionary<string, object>>();
        private static bool s_connected, s_listening;
        private static int s_lastId;
        private static string s_receiver;

        private static IEnumerable<Dictionary<string, object>> With(string target)
        {
            return s_messages.Where(m => (string)m["targetID"] == target).Reverse();
        }

        private static string Json(object o)
        {
            return JsonSerializer.Serialize(o);
        }

        private static void Reply(string method, string message)
        {
            Activity.ReplyTo(s_receiver, "AndroidRongCloudInit", method, message);
        }

        internal static bool Call(string method, object[] a)
        {
            lock (s_messages)
            {
                switch (method)
                {
                    case "AndroidRongCloudInit":
                        s_receiver = (string)a[1];
                        break;
                    case "AndroidRongCloudConnect":
                        s_connected = true;
                        break;
                    case "AndroidRongCloudDisConnect":
                        s_connected = false;
                        break;
                    case "AndroidRongCloudSetOnReceiveMsgListener":
                        s_listening = true;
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
                        Reply("J2U_OnSendMessageSuccess", Json(msg));
                        if ((string)a[3] == (string)a[2])
                        {
                            // Sent to the connected user's own id: the server delivers it back, unread until read.
                            var got = new Dictionary<string, object>(msg) { ["msgDir"] = 2, ["msgID"] = ++s_lastId };
                            s_messages.Add(got);
                            s_unread.Add(got);
                            if (s_listening)
                                Reply("J2U_OnReceiveMessage", Json(got));
                        }
                        break;
                    case "AndroidRongCloudGetLastestMessage":
                        Reply("J2U_OnGetLastestMessageByUserID", Json(With((string)a[0]).Take((int)a[1])));
                        break;
                    case "AndroidRongCloudGetHistoryMessage":
                        Reply("J2U_OnGetHistoryMessageByUserID", Json(With((string)a[0]).Where(m => (int)m["msgID"] < (int)a[1]).Take((int)a[2])));
                        break;
                    case "AndroidRongCloudGetConversationLastestMsgIDByUserID":
                        Reply("J2U_OnGetConversationLastestMsgIDByUserID", (With((string)a[0]).Select(m => (int)m["msgID"]).FirstOrDefault(-1)).ToString());
                        break;
                    case "AndroidRongCloudGetUnReadCountByUserID":
                        Reply("J2U_OnGetUnReadCountByUserID", With((string)a[0]).Count(s_unread.Contains).ToString());
                        break;
                    case "AndroidRongCloudGetTotalUnReadCount":
                        Reply("J2U_OnGetTotalUnReadCount", s_messages.Count(s_unread.Contains).ToString());
                        break;
                    case "AndroidRongCloudClearMessagesUnreadStatus":
                        s_unread.ExceptWith(With((string)a[0]));
                        Reply("J2U_OnClearMessagesUnreadStatus", (string)a[0]);
                        break;
                    case "AndroidRongCloudClearMessagesByUserID":
                    case "L2N_RongClouDeleteConversationByUserID":
                        s_messages.RemoveAll(m => (string)m["targetID"] == (string)a[0]);
                        if (method == "AndroidRongCloudClearMessagesByUserID")
                            Reply("J2U_OnClearMessagesByUserID", (string)a[0]);
                        break;
                    case "L2N_RongCloudGetConversationList":
                        var latest = s_messages.AsEnumerable().Reverse().GroupBy(m => (string)m["targetID"]).Select(g => g.First());
                        Reply("N2L_OnGetConversationList", Json(latest));
                        break;
                    case "joinChatRoom":
                        Reply("J2U_OnJoinChatRoom", (string)a[0]);
                        break;
                    default:
                        return false;
                }
                return true;
            }
        }
    }
}
