/*
 * A linear congruential generator with modulus 2^32. Each call sets Seed to (1664525·Seed +
 * 1013904223) mod 2^32 and increments Count.
 */
using System;

/// <summary>
/// 线性同余随机数
/// </summary>
public class LCGRandom
{
    public LCGRandom()
    {
        // Kept below 2^32 like every later state, so 1664525 * Seed cannot overflow.
        Seed = DateTime.Now.Ticks % 4294967296;
    }

    public LCGRandom(long seed)
    {
        Seed = seed;
    }

    /// <summary>
    /// Counts calls to either method and is not reset when Seed is assigned.
    /// </summary>
    public int Count
    {
        get;
        set;
    }

    public long Seed
    {
        get;
        set;
    }


    public long GetRandom()
    {
        Count++;
        Seed = (1664525 * Seed + 1013904223) % 4294967296;
        return Seed;
    }

    public double GetRandom01()
    {
        Count++;
        Seed = (1664525 * Seed + 1013904223) % 4294967296;
        // The factor equals 1/4294967296, so states from 0 to 4294967295 fall in [0, 1).
        return Seed * 0.00000000023283064365386962890625;
    }
}
