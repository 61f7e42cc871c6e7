-- Sharing through ShareSdkWraper; each share result reaching Lua is noted in `log`.
log = ""
ShareSdkWraper.InitPlatform_WeChat_Android("1", 22, "wx-app", "wx-secret", false)
ShareSdkWraper.InitPlatform_QZone_Android("3", 6, "qq-app", "qq-key", false)
ShareSdkWraper.InitPlatform_SinaWeibo_Android(1, "2", "weibo-key", "weibo-secret", "http://127.0.0.1/", true)
ShareSdkWraper.Init("ShareSDKManager")
ShareSdkWraper.OnAuthResultHandler(function() end)
ShareSdkWraper.OnGetUserInfoResultHandler(function() end)
function onShare(_, reqID, state, platform, result)
    log = log .. state .. "," .. platform .. "," .. result .. ";"
end
ShareSdkWraper.OnShareResultHandler(onShare)
ShareSdkWraper.DoShare(6, "img", "content", "title", "titleUrl", "site", "siteUrl", "url", "comment", "music")
ShareSdkWraper.DoShare(10, "img", "content", "title", "titleUrl", "site", "siteUrl", "url", "comment", "music")
candy = ShareSdkWraper.GetTodayEarnedCandyNum() .. "," .. ShareSdkWraper.GetAccumulateEarnedCandyNum() .. "," .. ShareSdkWraper.GetSpecificLink()
