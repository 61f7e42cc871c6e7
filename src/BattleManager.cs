/*
 * Keeps one static current Battle: CreateBattle stores a new one, and DestroyBattle releases the
 * given battle and always clears CurrentBattle.
 */
using UnityEngine;
using LevelInstance;

[SLua.CustomLuaClass]
public class BattleManager
{
    public BattleManager()
    {

    }
    public static Battle CurrentBattle
    {
        get;
        set;
    }

    public static Battle CreateBattle()
    {
        return
        CurrentBattle = new Battle();
    }

    public static void DestroyBattle(Battle battle)
    {
        battle.Release();
        CurrentBattle = null;
    }
}
