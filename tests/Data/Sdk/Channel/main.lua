-- Drives the channel SDK as the login flow does; what reaches Lua is noted in `log`.
log = ""
local function note(s) log = log .. s .. ";" end
LoginManager = {
    NativeLoginFailed = function() note("failed") end,
    NativeCallLogout = function() note("logout") end,
}
ChannelSDKUtil = { NativeCallApplicationQuit = function() note("quit") end }
PushNotificationReceiver.SetOnGetDeviceToken(function(token) deviceToken = token end)

local SDK = Framework.ChannelSDKDriver
SDK.InitUnityGameObject("NativeReceiver")
pcall(SDK.YYSDK_Init, "NativeReceiver")
SDK.Login(true, function(data) note("login:" .. data) end)
SDK.UploadUserData('{"role":1}')
SDK.UploadCustomData("level", "3")
SDK.Purchase('{"product":"gems"}')
SDK.ShowAccountCenter()
SDK.Share("title", "content", "img", "icon", "source", "wx")
note("support:" .. tostring(SDK.SupportLogout()))
note("ids:" .. SDK.GetChannelID() .. "," .. SDK.GetAppID())
local id = SDK.AddLocalNotification("title1", "body1", 60)
SDK.AddLocalNotification("title2", "body2", 120)
SDK.RemoveLocalNotification(id)
SDK.Logout()
