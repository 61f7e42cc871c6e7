/*
 * Drives MyLogger through one ordered scenario: turning on file logging removes the oldest seeded
 * files in the cache's Log folder and opens a new one. A message logged on a worker thread reaches
 * Application.logMessageReceived on the main thread. An error reaches the file before the quit,
 * and both lines are still there after it. The new file can only be told apart once the old files
 * are seeded, and the quit comes last so the file is read after logging stops.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Framework;
using UnityEngine;
using Xunit;

public class LoggerTests
{
    [Fact]
    public void MyLoggerWritesItsFileTrimsOldFilesAndHandsThreadLogsToTheMainThread()
    {
        TestScene.Start();
        var dir = MyFileUtil.CacheDir + "Log";
        Directory.CreateDirectory(dir);
        // Seeds 101 files with suffixes 000 to 100; after file logging is turned on, the oldest is
        // expected gone and the newest kept.
        for (int i = 0; i <= 100; ++i)
        {
            File.WriteAllText(Path.Combine(dir, string.Format("log_0000_{0:D3}.txt", i)), "old");
        }
        MyLogger.IsLogToFile = true;
        Assert.False(File.Exists(Path.Combine(dir, "log_0000_000.txt")));
        Assert.True(File.Exists(Path.Combine(dir, "log_0000_100.txt")));
        // The one name without the seeded prefix is the file the logger just opened; Single fails
        // if there are none or several.
        var file = Directory.GetFiles(dir).Single(f => !f.Contains("log_0000_"));

        int loggedOn = -1;
        Application.LogCallback callback = (condition, stack, type) =>
        {
            if (condition == "from a worker")
            {
                loggedOn = Thread.CurrentThread.ManagedThreadId;
            }
        };
        Application.logMessageReceived += callback;
        var worker = new Thread(() => MyLogger.ThreadLog("from a worker"));
        worker.Start();
        worker.Join();
        // RunUntil pumps frames on the test thread, so seeing the callback's thread id proves the
        // worker's message was replayed on that thread.
        Assert.True(TestScene.RunUntil(() => loggedOn != -1));
        Application.logMessageReceived -= callback;
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, loggedOn);

        MyLogger.LogError("to the file");
        // Written out as it comes, not only at Release: the file ends with the whole last line.
        Assert.True(TestScene.RunUntil(() => File.ReadAllText(file).Contains("[Error]to the file") && File.ReadAllText(file).EndsWith("\n"), 5));
        int exceptions = 0;
        Application.logMessageReceived += (condition, stack, type) => exceptions += type == LogType.Exception ? 1 : 0;
        Application.Quit();
        EngineLoop.RunFrames(3);
        Assert.Equal(0, exceptions);
        var text = File.ReadAllText(file);
        Assert.Contains("[Log]from a worker", text);
        Assert.Contains("[Error]to the file", text);
    }
}
