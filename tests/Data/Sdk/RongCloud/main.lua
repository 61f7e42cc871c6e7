-- Chat through BlockCellNativeRongCloud; the native side's answers are noted in `log`.
log = ""
for _, name in ipairs({ "N2L_OnGetConversationList", "J2U_OnClearMessagesByUserID", "J2U_OnGetTotalUnReadCount",
    "J2U_OnClearMessagesUnreadStatus", "J2U_OnGetUnReadCountByUserID", "J2U_OnGetConversationLastestMsgIDByUserID",
    "J2U_OnGetLastestMessageByUserID", "J2U_OnGetHistoryMessageByUserID", "J2U_OnSendMessageSuccess", "J2U_OnJoinChatRoom", "J2U_OnReceiveMessage" }) do
    _G[name] = function(data) log = log .. name .. "=" .. data .. "\n" end
end

local Chat = Framework.BlockCellNativeRongCloud
Chat.AndroidRongCloudInit("app-key", "NativeReceiver")
Chat.AndroidRongCloudConnect("token-of-u1")
Chat.AndroidRongCloudSetOnReceiveMsgListener()
Chat.AndroidRongCloudSendMessage("hello", 1, "u1", "u2", "One", "icon1")
Chat.AndroidRongCloudSendMessage("again", 1, "u1", "u2", "One", "icon1")
Chat.AndroidRongCloudSendMessage("note", 1, "u1", "u1", "One", "icon1")
Chat.AndroidRongCloudGetLastestMessage("u2", 1)
Chat.AndroidRongCloudGetHistoryMessage("u2", 2, 5)
Chat.AndroidRongCloudGetConversationLastestMsgIDByUserID("u2")
Chat.AndroidRongCloudGetUnReadCountByUserID("u1")
Chat.AndroidRongCloudClearMessagesUnreadStatus("u1")
Chat.AndroidRongCloudGetTotalUnReadCount()
Chat.L2N_RongCloudGetConversationList("u2")
Chat.L2N_JoinChatRoom(7, 10)
Chat.AndroidRongCloudClearMessagesByUserID("u2")
Chat.AndroidRongCloudGetConversationLastestMsgIDByUserID("u2")
Chat.AndroidRongCloudDisConnect()
Chat.AndroidRongCloudSendMessage("offline", 1, "u1", "u2", "One", "icon1")
