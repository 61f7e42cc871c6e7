// Stand-in for the Bugly crash-report agent (BuglyAgent): once given an app id and its handler, it keeps the error and exception reports it would upload.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BuglyAgent
{
    private static string s_appId;
    private static bool s_debugMode;

    /// <summary>The reports made, as "LogType: message".</summary>
    public static readonly List<string> Reports = new List<string>();

    public static void InitWithAppId(string appId)
    {
        s_appId = appId;
    }

    public static void ConfigDebugMode(bool enable)
    {
        s_debugMode = enable;
    }

    public static void EnableExceptionHandler()
    {
        Application.logMessageReceived -= OnLog;
        Application.logMessageReceived += OnLog;
    }

    private static void OnLog(string condition, string stackTrace, LogType type)
    {
        if (string.IsNullOrEmpty(s_appId) || type != LogType.Error && type != LogType.Assert && type != LogType.Exception)
            return;
        lock (Reports)
            Reports.Add(type + ": " + condition);
        if (s_debugMode)
            Console.WriteLine("[Bugly] " + s_appId + " report " + type + ": " + condition);
    }
}
