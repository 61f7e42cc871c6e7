-- Crash reporting set-up, then the self-test exception left uncaught.
BuglyWraper.InitWithAppId("bugly-app")
BuglyWraper.ConfigDebugMode(true)
BuglyWraper.EnableExceptionHandler()
BuglyWraper.InitCrashReport("bugly-app", true)
BuglyWraper.TestException()
