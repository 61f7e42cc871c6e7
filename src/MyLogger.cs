/*
 * Copies Unity log messages into timestamped text files while the game is playing. Init subscribes
 * LogCallback to Unity's threaded log event, and LogCallback turns each message into a LogItem and
 * adds it to one of two queues. A background thread running WriteToFileLoop drains that queue to a
 * StreamWriter and flushes it every 30 ms. Release unsubscribes, waits for the thread's last pass
 * and closes the file. Before each new file is opened, CheckLogSize deletes older log files by
 * count and by total size.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using System.Threading;

public class MyLogger
{
    /// <summary>
    /// One queued entry: a header line with time and type, and a stack trace that may be empty.
    /// </summary>
    class LogItem
    {
        public string condition;
        public string stackTrace;
    }

	/// <summary>
	/// Guards only m_QueueLog; m_CircularQueueLog is used without this lock.
	/// </summary>
	static object m_Lock=new object();

	/// <summary>
	/// Picks the queue for both the producer (LogCallback) and the consumer (WriteToFileLoop), so
	/// both sides must see the same value.
	/// </summary>
	public static bool m_IsUseSystemQueue=true;
    static Queue <LogItem> m_QueueLog = new Queue<LogItem>();
	static CircularQueue <LogItem> m_CircularQueueLog=new CircularQueue<LogItem>(128);

    private static StreamWriter m_Writer = null;

	private static Thread m_Thread =null;
    private static LogType m_LogType = LogType.Log;

	public enum StackTraceLevel
	{
		Log=0,
		Warning,
		Assert,
		Exception,
		Error,
	}

	/// <summary>
	/// Minimum mapped level at which a message keeps its stack trace; compared against
	/// StackTraceLevelMap in LogCallback.
	/// </summary>
	public static MyLogger.StackTraceLevel m_StackTraceLevel=MyLogger.StackTraceLevel.Log;

	private static bool m_IsLogToFile = false;
    public static bool IsLogToFile
    {
        get
        {
            return m_IsLogToFile;
        }
        set
        {
            m_IsLogToFile = value;
            if (m_IsLogToFile)
            {
                Init();
            }
        }
    }

    private static bool m_IsInit = false;

    /// <summary>
    /// CheckLogSize multiplies this by 1024, so the default limit is 10240 * 1024 = 10,485,760
    /// bytes.
    /// </summary>
    public static long m_MaxLogSize = 1024 * 10; //byte
    public static int m_MaxLogFileCount = 100; //个
    private static string m_Dir
    {
        get
        {
            string log_dir = MyFileUtil.CacheDir + "Log";
            return log_dir;
        }
    }

    /// <summary>
    /// Each guard returns early, so calling this twice, outside play mode, or with file logging off
    /// does nothing.
    /// </summary>
    public static void Init()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        if (!m_IsLogToFile)
        {
            return;
        }
        if (m_IsInit)
        {
            return;
        }
        m_IsInit = true;
        // Runs before the new file is created, so the new file is neither counted nor deleted.
        CheckLogSize();
        // The threaded event can fire on any thread; messages raised before the writer thread
        // starts wait in the queue.
        Application.logMessageReceivedThreaded += LogCallback;

        m_LogType = Debug.logger.filterLogType;

        string dir = m_Dir;
        // Second resolution; the name also sorts in time order, which CheckLogSize relies on.
        string time = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");//避免冲突
        string fileName = String.Format("{0}/log_{1}.txt", dir, time);
        MyFileUtil.CreateDir(dir);
		m_Writer = new StreamWriter(fileName);

        m_Thread = new Thread(WriteToFileLoop);
        m_Thread.IsBackground = true;
        m_Thread.Start();
	}

    /// <summary>
    /// Indexed by the int value of LogType: Error 0, Assert 1, Warning 2, Log 3, Exception 4.
    /// </summary>
    private static  StackTraceLevel[] StackTraceLevelMap = new StackTraceLevel[] { StackTraceLevel.Error, StackTraceLevel.Assert, StackTraceLevel.Warning, StackTraceLevel.Log, StackTraceLevel.Exception };

    static void LogCallback(string condition, string stackTrace, LogType type)
    {
        if (!m_IsLogToFile)
        {
            return;
        }
        LogItem item = new LogItem();
        item.condition = "[" + DateTime.Now.ToString("hh:mm:ss") + "]" + "[" + type.ToString()+"]"+condition;
         
        // Example: with the threshold at Warning, a LogType.Log message maps to Log (0) and loses
        // its trace, while a LogType.Error message maps to Error (4) and keeps it.
        if (StackTraceLevelMap[(int)type] >=  m_StackTraceLevel )
		{
			item.stackTrace = stackTrace;
		}
		else
		{
			// Empty rather than null, so the writer still outputs a blank line after this entry.
			item.stackTrace = string.Empty;
		}

		if ( m_IsUseSystemQueue )
		{
			lock (m_Lock)
			{
				m_QueueLog.Enqueue(item);
			}
		}
		else
		{
			m_CircularQueueLog.Enqueue(item);
		}
    }

    public static void Release()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        if (!m_IsLogToFile)
        {
            return;
        }
        if (!m_IsInit)
        {
            return;
        }
        Application.logMessageReceivedThreaded -= LogCallback;
        // The writer thread ends after its next pass once m_Thread is cleared; the writer is
        // closed after that, so nothing writes to it once closed.
        var thread = m_Thread;
        m_Thread = null;
        thread.Join();
        m_Writer.Close();
    }

    private static void WriteToFileLoop()
    {
        try
        {
            while (true)
            {
                // Drains everything queued before flushing once per batch.
                while (m_QueueLog.Count > 0 || m_CircularQueueLog.Count > 0)
                {
                    LogItem item;
					if ( m_IsUseSystemQueue )
					{
						lock (m_Lock)
						{
							item = m_QueueLog.Dequeue();
						}
					}
					else
					{
						item = m_CircularQueueLog.Dequeue();
					}

					if (item.condition != null)
					{
						m_Writer.WriteLine(item.condition);
					}
                    if (item.stackTrace != null)
                    {
                        m_Writer.WriteLine(item.stackTrace);
                    }
                }
                m_Writer.Flush();
                // Checked after the flush, so the last batch is written before Release closes the
                // writer.
                if (m_Thread == null)
                {
                    break;
                }
                Thread.Sleep(30);
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the loop for good; the error is handed to
            // ThreadCommunicationServer.RunAction as a Debug.LogException call.
            Action act = () =>
            {
                Debug.LogException(ex);
            };
            ThreadCommunicationServer.RunAction(act);
        }
    }

    /// <summary>
    /// 如果太大，就移除较早的log
    /// </summary>
    private static void CheckLogSize()
    {
        string dir = m_Dir;
        if (!Directory.Exists(dir))
        {
            return;
        }
        string patternFile = "log_*.txt";
        long sumSize = 0;
		string [] fileNames=Directory.GetFiles (dir, patternFile, SearchOption.AllDirectories);
        // Names are sorted as ordinal strings, oldest first (they carry the time). Only the last
        // m_MaxLogFileCount names are kept.
        Array.Sort(fileNames);

        ///数量
		int canKeepCount=Math.Min(m_MaxLogFileCount,fileNames.Length);
		// Example: 105 files with a limit of 100 give firstKept = 5, so indices 0 to 4 are
		// deleted.
		int firstKept = fileNames.Length - canKeepCount;
		if (canKeepCount < fileNames.Length) {
			for (int i = 0; i < firstKept; i++) {
				File.Delete (fileNames [i]);
			}
		}

        ///容量
        long canKeepSize = m_MaxLogSize * 1024;
        // Walks from the newest kept name back to the oldest and adds up sizes. Once the total
        // passes the limit, that file and every older one are deleted, because the total only grows.
        // Read-only files are never deleted.
        for (int i= fileNames.Length-1; i >= firstKept; i--) 
		{
			FileInfo fileInfo=new FileInfo(fileNames[i]);
			sumSize+=fileInfo.Length;
			if (sumSize> canKeepSize) {

				if (!fileInfo.IsReadOnly) {
					fileInfo.Delete ();                    
                }
			}
		}
    }

    /// <summary>
    /// These wrappers go through Debug, so when file logging is on their messages also reach
    /// LogCallback.
    /// </summary>
    public static void Log(string log)
    {
        Debug.Log(log);
    }

    public static void LogFormat(string format,params object[] args)
    {
        Debug.LogFormat(format, args);
    }

    public static void LogWarning(string log)
    {
        Debug.LogWarning(log);
    }

    public static void LogWarningFormat(string format,params object[] args)
    {
        Debug.LogWarningFormat(format, args);
    }

    public static void LogError(string log)
    {
        Debug.LogError(log);
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
        Debug.LogErrorFormat(format, args);
    }

    public static void LogException(Exception ex)
    {
        Debug.LogException(ex);
    }

    /// <summary>
    /// Thread variants do not log directly; each wraps the Debug call in an action passed to
    /// ThreadCommunicationServer.RunAction.
    /// </summary>
    public static void ThreadLog(string log)
    {
        Action act = () =>
        {
            Debug.Log (log);
        };
        ThreadCommunicationServer.RunAction(act);
    }

    public static void ThreadLogFormat(string format,params object[] args)
    {
        Action act = () =>
        {
            Debug.LogFormat(format, args);
        };
        ThreadCommunicationServer.RunAction(act);
    }

    public static void ThreadLogWarning(string log)
    {
        Action act = () =>
        {
            Debug.LogWarning (log);
        };
        ThreadCommunicationServer.RunAction(act);
    }

    public static void ThreadLogWarningFormat(string format,params object[] args)
    {
        Action act = () =>
        {
            Debug.LogWarningFormat(format, args);
        };
        ThreadCommunicationServer.RunAction(act);
    }

    public static void ThreadLogError(string log)
    {
        Action act = () =>
        {
            Debug.LogError (log);
        };
        ThreadCommunicationServer.RunAction(act);
    }

    public static void ThreadLogErrorFormat(string format,params object[] args)
    {
        Action act = () =>
        {
            Debug.LogErrorFormat(format, args);
        };
        ThreadCommunicationServer.RunAction(act);
    }

    public static void ThreadLogException(Exception ex)
    {
        Action act = () =>
        {
            Debug.LogException(ex);
        };
        ThreadCommunicationServer.RunAction(act);
    }
}
