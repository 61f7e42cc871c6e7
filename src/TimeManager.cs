using System;
using System.Diagnostics;
using System.Threading;

/// <summary>
/// The game's clocks: milliseconds since start, and the battle server's clock (Unix time, UTC) as
/// the local clock plus the offset the last time sync set. Safe off the main thread, since the ping
/// and time replies are handled on the socket thread.
/// </summary>
public class TimeManager
{
    public static readonly TimeManager Instance = new TimeManager();

    private static readonly DateTime s_UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private readonly Stopwatch m_SinceStart = Stopwatch.StartNew();
    private long m_ServerOffsetTicks;

    public uint GetPassMilliSecondFromGameStart()
    {
        return (uint)m_SinceStart.ElapsedMilliseconds;
    }

    public static DateTime ParseServerMilliSecond(long milliSecond)
    {
        return s_UnixEpoch.AddMilliseconds(milliSecond);
    }

    /// <summary>
    /// From now on the server clock reads dateTime at this moment.
    /// </summary>
    public void SetCurrentBattleServerDateTime(DateTime dateTime)
    {
        Interlocked.Exchange(ref m_ServerOffsetTicks, dateTime.ToUniversalTime().Ticks - DateTime.UtcNow.Ticks);
    }

    private double GetBattleServerNowMilliSecond()
    {
        long ticks = DateTime.UtcNow.Ticks + Interlocked.Read(ref m_ServerOffsetTicks);
        return (ticks - s_UnixEpoch.Ticks) / (double)TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// Milliseconds from the server's now to the server time milliSecond (negative once past).
    /// </summary>
    public double GetIntervalMilliSecondFromBattleServerNow(long milliSecond)
    {
        return milliSecond - GetBattleServerNowMilliSecond();
    }

    /// <summary>
    /// Seconds from the server's now to the server time second (whole Unix seconds).
    /// </summary>
    public double GetIntervalFromBattleServerNow(uint second)
    {
        return GetIntervalMilliSecondFromBattleServerNow(second * 1000L) / 1000.0;
    }
}
