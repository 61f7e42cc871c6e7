/*
 * Drives the SDK wrappers from Lua. Start clears the channel singleton and the Android activity's
 * recorded calls and notifications, boots a scene whose Lua main comes from a named data folder
 * with the chosen channel, and returns the script module. Tests then compare two records: the Lua
 * global log built up by the scenario scripts, and the list of calls the activity recorded. Some
 * tests also push messages into the native receiver with UnitySendMessage, as the device would.
 * The last two tests cover the QR scanner fed from an image file and the portrait loader served by
 * a local HTTP server.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Framework;
using UnityEngine;
using Xunit;

public class SdkTests
{
    /// <summary>Boots with the Lua main of tests/Data/Sdk/folder and the channel given.</summary>
    private static ScriptModule Start(string folder, ChannelID channel = ChannelID.Official)
    {
        // Nulls the static _instance field of ChannelSDK by reflection, so each boot starts
        // without a channel object left from an earlier test.
        typeof(ChannelSDK).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        AndroidNative.Activity.Calls.Clear();
        AndroidNative.Activity.Notifications.Clear();
        TestScene.Start(System.IO.Path.Combine(TestScene.DataDir, "Sdk", folder), c => c._channelID = channel);
        return Driver.Query<ScriptModule>();
    }

    private static string LuaLog(ScriptModule script)
    {
        // Entries in the log end in a semicolon, or in a newline for the message scenario, which
        // is how the tests split and compare them.
        return (string)script.GetValue("log");
    }

    [Fact]
    public void DefaultChannelLogsInAtOnceAndKeepsItsCallsLocal()
    {
        var script = Start("Channel");
        Assert.Equal("login:;support:true;ids:,;logout;", LuaLog(script));
        // Two notifications are added and one is cancelled, and Single proves one remains. Its key
        // minus one is the id the cancel call named. For example, if title2 holds key 5, the call
        // must read "CancelLocalNotification|4".
        var left = Assert.Single(AndroidNative.Activity.Notifications);
        Assert.Equal("title2|body2|120", left.Value);
        Assert.Equal(new[] { "InitUnityGameObject|NativeReceiver", "AddLocalNotification|title1|body1|60", "AddLocalNotification|title2|body2|120", "CancelLocalNotification|" + (left.Key - 1) },
            AndroidNative.Activity.Calls);
    }

    [Fact]
    public void HeyiJoyChannelGoesThroughTheNativeSideAndPurchasesGetNoAnswer()
    {
        // These activity fields are what the native side hands back as account, channel id and app
        // id.
        AndroidNative.Activity.Account = "{\"uid\":\"7\"}";
        AndroidNative.Activity.ChannelId = "heyi";
        AndroidNative.Activity.AppId = "app7";
        var script = Start("Channel", ChannelID.HeyiJoy);
        // Here login is answered later through the native side, after support and ids, so RunUntil
        // waits for the whole line.
        Assert.True(TestScene.RunUntil(() => LuaLog(script) == "support:true;ids:heyi,app7;login:{\"uid\":\"7\"};logout;"));
        Assert.Contains("UploadRoleData|{\"role\":1}", AndroidNative.Activity.Calls);
        Assert.Contains("UploadCustomData|level|3", AndroidNative.Activity.Calls);
        Assert.Contains("Purchase|{\"product\":\"gems\"}", AndroidNative.Activity.Calls);
        Assert.Contains("ShowAccountCenter", AndroidNative.Activity.Calls);
        Assert.Contains("Share|title|content|img|icon|source|wx", AndroidNative.Activity.Calls);

        // Account switch, quit and log lines are started on the device.
        AndroidNative.Activity.UnitySendMessage("NativeReceiver", "N2L_SwitchLoginResp", "other");
        AndroidNative.Activity.UnitySendMessage("NativeReceiver", "N2L_ApplicationQuit", "");
        AndroidNative.Activity.UnitySendMessage("NativeReceiver", "N2L_OnPurchaseResponse", "");
        string logged = null;
        // Keeps only the first message equal to "from java", so other engine logs in the same
        // frame cannot overwrite it.
        Application.LogCallback onLog = (text, stack, type) => logged = logged ?? (text == "from java" ? text : null);
        Application.logMessageReceived += onLog;
        AndroidNative.Activity.UnitySendMessage("NativeReceiver", "AndroidLogResp", "from java");
        EngineLoop.RunFrame();
        Application.logMessageReceived -= onLog;
        // The switch message adds a second logout and the quit message adds quit. The purchase
        // response adds nothing, as the test name says.
        Assert.Equal("support:true;ids:heyi,app7;login:{\"uid\":\"7\"};logout;logout;quit;", LuaLog(script));
        Assert.Equal("from java", logged);
    }

    [Theory]
    [InlineData(ChannelID.Qihoo360, "{\"uid\":\"42\"}", "login:{\"uid\":\"42\"}")]
    [InlineData(ChannelID.YY, null, "failed")]
    public void NativeLoginAnswersTheLuaCallback(ChannelID channel, string account, string login)
    {
        // A null account makes the login callback log failed, as in the second row. In both rows
        // custom data and purchase calls are never sent.
        AndroidNative.Activity.Account = account;
        var script = Start("Channel", channel);
        Assert.True(TestScene.RunUntil(() => LuaLog(script).EndsWith("logout;")));
        Assert.Equal("support:true;ids:,;" + login + ";logout;", LuaLog(script));
        Assert.Contains("UploadRoleData|{\"role\":1}", AndroidNative.Activity.Calls);
        Assert.DoesNotContain("UploadCustomData|level|3", AndroidNative.Activity.Calls);
        Assert.DoesNotContain("Purchase|{\"product\":\"gems\"}", AndroidNative.Activity.Calls);
        // The YY channel names its receiver a second time through YYSDK_Init.
        Assert.Equal(channel == ChannelID.YY ? 2 : 1, AndroidNative.Activity.Calls.FindAll(c => c == "InitUnityGameObject|NativeReceiver").Count);
    }

    [Fact]
    public void PushTokenFromTheNativeSideReachesLua()
    {
        var script = Start("Channel");
        // The token comes in later, so the test first waits for the Lua global to be set and then
        // compares it with the activity's token.
        Assert.True(TestScene.RunUntil(() => script.GetValue("deviceToken") != null));
        Assert.Equal(AndroidNative.Activity.DeviceToken, script.GetValue("deviceToken"));
    }

    [Fact]
    public void RongCloudAnswersReachTheLuaHandlers()
    {
        var script = Start("RongCloud");
        Assert.True(TestScene.RunUntil(() => LuaLog(script).Contains("J2U_OnJoinChatRoom")));
        var lines = LuaLog(script).TrimEnd('\n').Split('\n');
        Assert.Equal(14, lines.Length);
        Assert.StartsWith("J2U_OnSendMessageSuccess={\"conversationType\":1,\"msgDir\":1,\"msgID\":", lines[0]);
        Assert.StartsWith("J2U_OnReceiveMessage={\"conversationType\":1,\"msgDir\":2,", lines[3]);
        Assert.Contains("\"msgContent\":\"note\"", lines[3]);
        Assert.Contains("\"msgContent\":\"again\"", lines[4]);
        Assert.DoesNotContain("hello", lines[4]);
        Assert.Contains("\"msgContent\":\"hello\"", lines[5]);
        Assert.DoesNotContain("again", lines[5]);
        Assert.Equal(new[] { "J2U_OnGetUnReadCountByUserID=1", "J2U_OnClearMessagesUnreadStatus=u1", "J2U_OnGetTotalUnReadCount=0" }, lines[7..10]);
        Assert.Contains("\"msgContent\":\"again\"", lines[10]);
        Assert.Equal(new[] { "J2U_OnJoinChatRoom=7", "J2U_OnClearMessagesByUserID=u2", "J2U_OnGetConversationLastestMsgIDByUserID=-1" }, lines[11..]);
    }

    [Fact]
    public void VoiceCallbacksReachLuaFromPoll()
    {
        var script = Start("Voice");
        // Callbacks arrive only through poll, so the condition calls poll before each read of the
        // log.
        Assert.True(TestScene.RunUntil(() => { script.CallLuaFunction("poll"); return LuaLog(script) != ""; }));
        // The regex captures the member id in the join entry, and \1 requires the same id in the
        // voice entry.
        var joined = System.Text.RegularExpressions.Regex.Match(LuaLog(script), "^join:1:team1:(\\d+);voice:\\1:1:1;$");
        Assert.True(joined.Success, LuaLog(script));
        string member = joined.Groups[1].Value;

        // Closing the mic is heard, a forbidden member is not; the join callback was one-shot and quitting only logs.
        script.DoString("GCVoice.CloseMic() GCVoice.ForbidPlayerVoice(" + member + ", true) GCVoice.OpenMic()"
            + " GCVoice.JoinNationalRoom('nation', 5000) GCVoice.QuitRoom('team1', 5000) poll()"
            + " GCVoice.ClearOnMemberVoice() GCVoice.CloseMic() poll()");
        // The second voice entry carries 0 after CloseMic. No later voice entry appears, since the
        // member is then forbidden and the member callback cleared.
        Assert.Equal("join:1:team1:" + member + ";voice:" + member + ":1:1;voice:" + member + ":0:1;", LuaLog(script));
    }

    [Fact]
    public void ShareResultReachesLuaOnceAndSucceedsOnlyOnASetUpPlatform()
    {
        var script = Start("Share");
        // The Lua setup fills the dev info set and registers both handlers, and GetDevInfoSet
        // reads the set back.
        var set = cn.sharesdk.unity3d.ShareSDK.Shared.GetDevInfoSet();
        Assert.True(set.wechat.Enable && set.wechat.AppId == "wx-app" && set.sinaweibo.type == 1);
        Assert.NotNull(cn.sharesdk.unity3d.ShareSDK.Shared.authHandler);
        Assert.NotNull(cn.sharesdk.unity3d.ShareSDK.Shared.showUserHandler);
        Assert.Equal("10,21,www.baidu.com", script.GetValue("candy"));
        EngineLoop.RunFrames(2);
        // After two frames exactly one share result is logged, and the last recorded share keeps
        // titleUrl, siteUrl and url apart. Sharing to 23 then logs a second entry carrying the
        // error text.
        Assert.Equal("1,6,;", LuaLog(script));
        var shared = cn.sharesdk.unity3d.ShareSDK.Shared.Shares[^1];
        Assert.Equal("titleUrl,siteUrl,url", shared["titleUrl"] + "," + shared["siteUrl"] + "," + shared["url"]);
        script.DoString("ShareSdkWraper.OnShareResultHandler(onShare) ShareSdkWraper.DoShare(23, '', '', '', '', '', '', '', '', '')");
        EngineLoop.RunFrames(2);
        Assert.Equal("1,6,;2,23,error_msg=WeChatMoments is not set up;", LuaLog(script));
    }

    [Fact]
    public void AdsAreNotReadyUntilATestReadiesOneAndRewardOnce()
    {
        var script = Start("Ads");
        // Before any ad is readied, show returns false. Once level-end is readied it shows once,
        // and a second show returns false.
        Assert.Equal(false, script.GetValue("shownWithoutAd"));
        Together.TGSDK.ReadyAds["level-end"] = true;
        Together.TGSDK.ReadyAds["shop"] = false;
        Assert.Equal(true, script.CallLuaFunction("show", "level-end"));
        Assert.Equal(false, script.CallLuaFunction("show", "level-end"));
        EngineLoop.RunFrames(2);
        Assert.Equal(true, script.CallLuaFunction("show", "shop"));
        EngineLoop.RunFrames(2);
        // The log holds one entry per ad shown, even though show returned true for shop while shop
        // was marked false.
        Assert.Equal("level-end=true;shop=false;", LuaLog(script));
    }

    [Fact]
    public void CrashReportsCatchTheSelfTestException()
    {
        // The report list is static, so it is cleared before booting.
        BuglyAgent.Reports.Clear();
        Start("CrashReport");
        Assert.Contains("initCrashReport|bugly-app|True", AndroidNative.Activity.Calls);
        Assert.Contains(BuglyAgent.Reports, r => r.StartsWith("Error: ") && r.Contains("KeyNotFoundException"));
    }

    [Fact]
    public void DesktopPlayerAnswersForIosHelpersAndLoginRecordIsDeleted()
    {
        var script = Start("Device");
        // Five Lua results joined by commas, with nil where a helper gives nothing on the desktop
        // player.
        Assert.Equal("nil,nil,false,\U0001F1E8\U0001F1F3,nil", script.GetValue("answers"));

        var prefs = System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        // After one Boot.Run step only Volume is left, so Username, Password and LoginRecord have
        // all been removed.
        System.IO.File.WriteAllLines(prefs, new[] { "Username=u", "Password=p", "LoginRecord=r", "Volume=1" });
        new GameObject("Login").AddComponent<DeleteLoginRecord>();
        Boot.Run(1);
        Assert.Equal(new[] { "Volume=1" }, System.IO.File.ReadAllLines(prefs));
    }

    [Fact]
    public void QrScanSetsTheResultInItsWindowAndTheRunsEndEndsTheScanThread()
    {
        // Encodes a 160 by 160 QR code and writes it as a binary PGM: a P5 header with width,
        // height and max 255. The loop keeps every fourth byte of the RGBA buffer, so one byte per
        // pixel.
        var code = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 160, Height = 160 } }.Write("room:4711");
        var image = System.IO.Path.Combine(TestScene.NewWorkDir(), "camera.pgm");
        var pgm = new List<byte>(System.Text.Encoding.ASCII.GetBytes("P5\n" + code.Width + " " + code.Height + "\n255\n"));
        for (int i = 0; i < code.Pixels.Length; i += 4)
            pgm.Add(code.Pixels[i]);
        System.IO.File.WriteAllBytes(image, pgm.ToArray());
        // UNITY_WEBCAM points at the image file and is cleared in finally, so later tests never
        // see it.
        Environment.SetEnvironmentVariable("UNITY_WEBCAM", image);
        try
        {
            TestScene.Start(System.IO.Path.Combine(TestScene.DataDir, "Sdk", "Scan"));
            var script = Driver.Query<ScriptModule>();
            Assert.True(TestScene.RunUntil(() => script.GetValue("scanWindow.QR_RESULT") != null));
            Assert.Equal("room:4711", script.GetValue("scanWindow.QR_RESULT"));
            var scan = UnityEngine.Object.FindObjectOfType<ScanQRCode>();
            // The scanner's image texture is 160 wide, the same as the written frame.
            Assert.Equal(160, scan.GetComponent<UnityEngine.UI.OverrideImage>().material.mainTexture.width);

            // The scan thread is read by reflection before Boot.Run(1) ends the run. Afterwards it
            // must no longer be alive.
            var thread = (System.Threading.Thread)typeof(ScanQRCode).GetField("m_kQRThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scan);
            Boot.Run(1);
            Assert.False(thread.IsAlive);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_WEBCAM", null);
        }
    }

    [Fact]
    public void PortraitDownloadsOnceServesWaitingCallersAndReleasesItsCache()
    {
        var www = TestScene.NewWorkDir();
        System.IO.File.Copy(System.IO.Path.Combine(TestScene.DataDir, "Sdk", "portrait.png"), System.IO.Path.Combine(www, "portrait.png"));
        using (var server = new NetworkTests.GameServer(www: www))
        {
            TestScene.Start();
            string url = "http://127.0.0.1:" + server.HttpPort + "/portrait.png";
            var got = new List<Sprite>();
            Action<int, Sprite> show = (hash, sprite) => got.Add(sprite);
            // A static local function renames the sprite, so the name shows that every caller gets
            // the same sprite object.
            static void Named(int hash, Sprite sprite) => sprite.name = "static";
            SocialPlatformPortraitLoader.LoadSocialPortraitSprite(url, show);
            SocialPlatformPortraitLoader.LoadSocialPortraitSprite(url, show);
            SocialPlatformPortraitLoader.LoadSocialPortraitSprite(url, Named);
            // Nothing has arrived right after the three calls, so each of them waits on the
            // download. Only the two show callbacks add to got.
            Assert.Empty(got);
            Assert.True(TestScene.RunUntil(() => got.Count == 2));
            Assert.Same(got[0], got[1]);
            Assert.Equal("static", got[0].name);
            Assert.Equal(48, got[0].texture.width);

            // Served from the cache: the file is no longer needed.
            System.IO.File.Delete(System.IO.Path.Combine(www, "portrait.png"));
            // From the cache the sprite arrives at once, with no frames run.
            SocialPlatformPortraitLoader.LoadSocialPortraitSprite(url, show);
            Assert.Same(got[0], got[2]);

            SocialPlatformPortraitLoader.Release();
            EngineLoop.RunFrame();
            // Release destroys the cached sprite at the next frame, so got[0] now equals null
            // under Unity's overloaded ==. A new load then misses the deleted file and hands back
            // a real null, which the object cast checks.
            Assert.True(got[0] == null);
            SocialPlatformPortraitLoader.LoadSocialPortraitSprite(url, show);
            Assert.True(TestScene.RunUntil(() => got.Count == 4));
            Assert.Null((object)got[3]);
        }
    }
}
