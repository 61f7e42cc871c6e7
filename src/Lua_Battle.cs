/*
 * Lets Lua scripts drive a Battle object through SLua. Each static wrapper takes the Battle from
 * stack slot 1, reads any arguments from slot 2 onwards and forwards the call or field access. On
 * success it pushes true, then at most one result, and returns how many values it pushed; on any
 * exception the catch block returns error(l,e) instead. reg registers the wrappers and field
 * accessors under the type table "Battle", then closes with createTypeMetatable, which also binds
 * the constructor. The wrappers keep no state of their own; every value they read or write lives
 * on the Battle instance held by Lua.
 */
using System;
using LuaInterface;
using SLua;

/// <summary>
/// Inherits from LuaObject to use its static helpers directly: checkSelf, checkType, checkArray,
/// checkEnum, pushValue, pushEnum and error, plus the registration calls used in reg.
/// </summary>
public class Lua_Battle : LuaObject
{
    /// <summary>
    /// Runs when Lua constructs a Battle. It reads nothing from the stack and returns two values,
    /// the success flag and the new instance. It is not passed to addMember; createTypeMetatable at
    /// the end of reg receives it instead.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int constructor(IntPtr l)
    {
        try
        {
            Battle o;
            o=new Battle();
            // The order of the pushes matters: the flag goes first so the caller reads the status
            // before the object. The returned 2 must equal the number of values pushed, or Lua
            // reads the wrong stack slots.
            pushValue(l,true);
            pushValue(l,o);
            return 2;
        }
        catch(Exception e)
        {
            // An exception thrown by the Battle constructor ends up here, and error(l,e) sets the
            // failure reply and its count in place of the true-plus-object pair.
            return error(l,e);
        }
    }
    /// <summary>
    /// Forwards to Init with no arguments. Because Init yields nothing, the wrapper returns a
    /// single value, the success flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Init(IntPtr l)
    {
        try
        {
            // In a colon call such as battle:Init(), Lua places the receiver in slot 1. checkSelf
            // turns it back into the C# object, and the cast fixes its type for the call.
            Battle self=(Battle)checkSelf(l);
            self.Init();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads a Lua function at slot 2 as a LuaFunction handle and gives it to SetMoveReqFunc. Only
    /// the success flag comes back to the caller.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetMoveReqFunc(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            LuaFunction a1;
            // The first real argument sits at index 2 because index 1 is the receiver. Calling
            // with a dot instead of a colon would shift every argument by one slot and break this
            // read.
            checkType(l,2,out a1);
            self.SetMoveReqFunc(a1);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Forwards to InitBuffStatus with no arguments and returns only the success flag. This wrapper
    /// does not tie it to Init in any way.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int InitBuffStatus(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            self.InitBuffStatus();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Forwards to Release and reports one value. Nothing in the wrapper stops Lua from calling
    /// further methods on the same object afterwards.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Release(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            self.Release();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Forwards to Clear. As with the other void calls, the caller gets back only the status flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Clear(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            self.Clear();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Pushes the Int32 from GetMainPlayerRank as the second return value, so a Lua caller receives
    /// the status first and the rank second. Swapping the two pushes would swap them for every
    /// script.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerRank(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            v=self.GetMainPlayerRank();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Same two-value shape as the rank getter: true, then the Int32 from GetMainPlayerBlockNum.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerBlockNum(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            v=self.GetMainPlayerBlockNum();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the main player's UInt32 ID after the flag. Its type matches the ID argument that
    /// GetPlayerPosition, GetEntityName, GetEntitySkinID, GetPlayerTeamName and
    /// IsSameTeamWithMainPlayer read at slot 2, so the value can be passed straight back to them.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerEntityID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 v;
            v=self.GetMainPlayerEntityID();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Pushes the Vector2 from GetMainPlayerPosition as one value after the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerPosition(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            UnityEngine.Vector2 v;
            v=self.GetMainPlayerPosition();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Unlike the main-player getters, this one takes an argument: a UInt32 ID from slot 2. The ID
    /// is read before Battle is called, so a bad argument stops the wrapper before
    /// GetPlayerPosition runs.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetPlayerPosition(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 a1;
            checkType(l,2,out a1);
            UnityEngine.Vector2 v;
            v=self.GetPlayerPosition(a1);
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns true and the Vector2 from GetMainPlayerVelocity.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerVelocity(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            UnityEngine.Vector2 v;
            v=self.GetMainPlayerVelocity();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns true and the Vector2 from GetMainPlayerStartVelocity. It is a separate call from the
    /// plain velocity getter above, so the two results can differ.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerStartVelocity(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            UnityEngine.Vector2 v;
            v=self.GetMainPlayerStartVelocity();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns true and the Vector2 from GetMainPlayerTargetVelocity, the third velocity-type
    /// getter exposed alongside the current and start values.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerTargetVelocity(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            UnityEngine.Vector2 v;
            v=self.GetMainPlayerTargetVelocity();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Unlike the Vector2 velocity getters, this one pushes a single Single after the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerRotateVelocity(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Single v;
            v=self.GetMainPlayerRotateVelocity();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Pushes the Single from GetMainPlayerAngle. The wrapper does no unit conversion, so Lua sees
    /// exactly the number Battle returns.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerAngle(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Single v;
            v=self.GetMainPlayerAngle();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns true and the Single from GetMainPlayerBaseMoveSpeed.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerBaseMoveSpeed(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Single v;
            v=self.GetMainPlayerBaseMoveSpeed();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Lua receives two booleans here: the first is the call status and the second is the answer. A
    /// script that reads only the first return value gets true on every successful call, whatever
    /// IsMainPlayerExist says.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int IsMainPlayerExist(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Boolean v;
            v=self.IsMainPlayerExist();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Two-boolean reply like IsMainPlayerExist: the status, then the result of
    /// IsMainPlayerFixPosition.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int IsMainPlayerFixPosition(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Boolean v;
            v=self.IsMainPlayerFixPosition();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns true and the Vector2 from GetMainPlayerRotationRootPosition.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerRotationRootPosition(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            UnityEngine.Vector2 v;
            v=self.GetMainPlayerRotationRootPosition();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Takes two Singles from slots 2 and 3 and keeps their order. For example,
    /// battle:MainPlayerLocalMoveReq(0.5, -1) gives a1 = 0.5 and a2 = -1, which become the first
    /// and second parameters of MainPlayerLocalMoveReq.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int MainPlayerLocalMoveReq(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Single a1;
            // Both arguments are read before the call. If slot 3 is missing or of the wrong type,
            // the wrapper stops before Battle sees either value.
            checkType(l,2,out a1);
            System.Single a2;
            checkType(l,3,out a2);
            self.MainPlayerLocalMoveReq(a1,a2);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Takes one Single from slot 2 for MainPlayerLocalRotateReq and returns only the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int MainPlayerLocalRotateReq(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Single a1;
            checkType(l,2,out a1);
            self.MainPlayerLocalRotateReq(a1);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Maps a UInt32 entity ID at slot 2 to a String pushed after the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetEntityName(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 a1;
            checkType(l,2,out a1);
            System.String v;
            v=self.GetEntityName(a1);
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Two-boolean reply: the status, then the result of IsIceSkill.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int IsIceSkill(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Boolean v;
            v=self.IsIceSkill();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Goes through the GetIceBulletCount method. The m_iNowIceBulletCount accessors further down
    /// read and write the field directly instead.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetIceBulletCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            v=self.GetIceBulletCount();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads a UInt32 ID at slot 2 and returns the Int32 from GetEntitySkinID. The ID is UInt32 but
    /// the skin value is Int32, and each is converted with its own type.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetEntitySkinID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 a1;
            checkType(l,2,out a1);
            System.Int32 v;
            v=self.GetEntitySkinID(a1);
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns true and the Int32 from GetMainPlayerSkinID. No argument is read.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerSkinID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            v=self.GetMainPlayerSkinID();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the status and then the boolean from IsTeamBattle.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int IsTeamBattle(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Boolean v;
            v=self.IsTeamBattle();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns true and the Int32 from GetMainPlayerTeamRank. The plain GetMainPlayerRank wrapper
    /// above is a separate call.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerTeamRank(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            v=self.GetMainPlayerTeamRank();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns true and the Int32 from GetMainPlayerTeamBlockNum, exposed alongside the non-team
    /// GetMainPlayerBlockNum.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerTeamBlockNum(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            v=self.GetMainPlayerTeamBlockNum();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Pushes the String from GetMainPlayerTeamName after the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerTeamName(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.String v;
            v=self.GetMainPlayerTeamName();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the team ID as a UInt32 after the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerTeamID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 v;
            v=self.GetMainPlayerTeamID();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads a UInt32 ID at slot 2 and returns the String from GetPlayerTeamName for it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetPlayerTeamName(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 a1;
            checkType(l,2,out a1);
            System.String v;
            v=self.GetPlayerTeamName(a1);
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads a UInt32 ID at slot 2. The second returned boolean is the result of
    /// IsSameTeamWithMainPlayer; the first is only the status.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int IsSameTeamWithMainPlayer(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 a1;
            checkType(l,2,out a1);
            System.Boolean v;
            v=self.IsSameTeamWithMainPlayer(a1);
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Fetches a List&lt;UInt32&gt; of IDs from GetMainPlayerTeam.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerTeam(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Collections.Generic.List<System.UInt32> v;
            v=self.GetMainPlayerTeam();
            pushValue(l,true);
            // The whole list goes to pushValue as one value; this wrapper does no per-element
            // conversion of its own.
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Status, then the boolean from IsShowMiniMap.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int IsShowMiniMap(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Boolean v;
            v=self.IsShowMiniMap();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Forwards to CollapseRankList with no arguments and returns only the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int CollapseRankList(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            self.CollapseRankList();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Forwards to ClearRankList; the reply is a single success value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ClearRankList(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            self.ClearRankList();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the nested type Battle.RoomData as one value after the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetRoomData(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            Battle.RoomData v;
            v=self.GetRoomData();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the UInt32 from GetRoomID after the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetRoomID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 v;
            v=self.GetRoomID();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Forwards to ServerTimeReq and returns only the flag. Nothing from that call comes back to
    /// Lua through this wrapper.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ServerTimeReq(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            self.ServerTimeReq();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Pushes the Double from GetPassMilliSecondFromBatteStart.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetPassMilliSecondFromBatteStart(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Double v;
            v=self.GetPassMilliSecondFromBatteStart();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads an Int64 at slot 2 and returns the Double that
    /// CalcIntervalMilliSecondWithBatteServerNow computes from it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int CalcIntervalMilliSecondWithBatteServerNow(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int64 a1;
            // The argument is converted to Int64 while the result is a Double, so input and output
            // cross the binding as different numeric types.
            checkType(l,2,out a1);
            System.Double v;
            v=self.CalcIntervalMilliSecondWithBatteServerNow(a1);
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Int64 in at slot 2, Int64 out after the flag. The conversion between the two is done
    /// entirely by CalcBattleServerTimeByPassMilliSecond.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int CalcBattleServerTimeByPassMilliSecond(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int64 a1;
            checkType(l,2,out a1);
            System.Int64 v;
            v=self.CalcBattleServerTimeByPassMilliSecond(a1);
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Status, then the boolean from IsMainPlayerAccelerating. The UpdateAccelerateState delegate
    /// near the end of the file is a separate hook on the same instance.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int IsMainPlayerAccelerating(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Boolean v;
            v=self.IsMainPlayerAccelerating();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the UInt32 from GetMainPlayerSkillID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerSkillID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 v;
            v=self.GetMainPlayerSkillID();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads slot 2 with checkArray rather than checkType, so the argument must convert to a
    /// Byte[]. The wrapper passes the array to OnMsgSatelliteAdd without looking at its contents.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int OnMsgSatelliteAdd(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Byte[] a1;
            checkArray(l,2,out a1);
            self.OnMsgSatelliteAdd(a1);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Forwards to DDDD with no arguments and returns only the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int DDDD(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            self.DDDD();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Same Byte[] pattern as OnMsgSatelliteAdd, but it forwards to OnMsgSatellateDrableAway.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int OnMsgSatellateDrableAway(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Byte[] a1;
            checkArray(l,2,out a1);
            self.OnMsgSatellateDrableAway(a1);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the UInt32 from GetMainPlayerKillCount.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerKillCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 v;
            v=self.GetMainPlayerKillCount();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the UInt32 from GetMainPlayerDeathCount, paired with the kill count above.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMainPlayerDeathCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 v;
            v=self.GetMainPlayerDeathCount();
            pushValue(l,true);
            pushValue(l,v);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Byte[] from slot 2 goes to OnMsgDebug. Like the other OnMsg wrappers, only the flag comes
    /// back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int OnMsgDebug(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Byte[] a1;
            checkArray(l,2,out a1);
            self.OnMsgDebug(a1);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Field getter: reads m_fViewAreaEffectCircleScale directly rather than through a method and
    /// returns two values. reg pairs it with the setter below.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_fViewAreaEffectCircleScale(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_fViewAreaEffectCircleScale);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Field setter: reads a Single at slot 2 and stores it directly. No range is applied here, so
    /// any Single Lua passes, negative or zero included, is kept as given; only the flag is
    /// returned.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_fViewAreaEffectCircleScale(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Single v;
            checkType(l,2,out v);
            self.m_fViewAreaEffectCircleScale=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads m_AccelerateBlockNumThreshold, an Int32 field.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_AccelerateBlockNumThreshold(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_AccelerateBlockNumThreshold);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Stores any Int32 from slot 2 in m_AccelerateBlockNumThreshold, without any bounds check in
    /// this wrapper.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_AccelerateBlockNumThreshold(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            checkType(l,2,out v);
            self.m_AccelerateBlockNumThreshold=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the m_BattleType enum as a number.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_BattleType(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            // The enum is cast to int before it is pushed, so Lua receives the underlying integer.
            // Renumbering BattleType members would change the values existing scripts read.
            pushEnum(l,(int)self.m_BattleType);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Writes m_BattleType from slot 2.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_BattleType(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            BattleType v;
            // checkEnum turns the Lua value back into a BattleType, so scripts pass the same
            // integers that the getter hands out.
            checkEnum(l,2,out v);
            self.m_BattleType=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the m_IsNetException flag as the second boolean; the first is the call status.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_IsNetException(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_IsNetException);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Stores a boolean from slot 2 in m_IsNetException.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_IsNetException(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Boolean v;
            checkType(l,2,out v);
            self.m_IsNetException=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns m_BlockGenerateType through pushEnum as an integer, like m_BattleType.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_BlockGenerateType(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushEnum(l,(int)self.m_BlockGenerateType);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads a BlockGenerateType with checkEnum at slot 2 and assigns it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_BlockGenerateType(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            BlockGenerateType v;
            checkEnum(l,2,out v);
            self.m_BlockGenerateType=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns m_IsGameOver after the status flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_IsGameOver(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_IsGameOver);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Lets Lua set m_IsGameOver directly. The wrapper does nothing beyond the assignment.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_IsGameOver(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Boolean v;
            checkType(l,2,out v);
            self.m_IsGameOver=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Pushes the object held in m_NetManager as one value after the flag.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_NetManager(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_NetManager);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads a NetManager from slot 2 and makes the field refer to it, replacing whatever it held
    /// before.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_NetManager(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            NetManager v;
            checkType(l,2,out v);
            self.m_NetManager=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Setter for the m_ActionRankListUpdateNotify delegate. reg registers it with no getter, so
    /// Lua can change this field but not read it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_ActionRankListUpdateNotify(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Action v;
            // checkDelegate converts the Lua value at slot 2 to a System.Action and also returns
            // an op code saying how to apply it.
            int op=LuaDelegation.checkDelegate(l,2,out v);
            // op 0 replaces the whole invocation list, 1 appends v, and 2 removes v. Any other op
            // leaves the field unchanged, yet the wrapper still pushes true.
            if(op==0) self.m_ActionRankListUpdateNotify=v;
            else if(op==1) self.m_ActionRankListUpdateNotify+=v;
            else if(op==2) self.m_ActionRankListUpdateNotify-=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the m_MVPEntityID field as a UInt32, the same type as the entity IDs taken by the
    /// lookup wrappers above.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_MVPEntityID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_MVPEntityID);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Stores a UInt32 from slot 2 in m_MVPEntityID. The wrapper does not check that the ID exists.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_MVPEntityID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.UInt32 v;
            checkType(l,2,out v);
            self.m_MVPEntityID=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the m_PingInterval Single.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_PingInterval(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_PingInterval);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Sets m_PingInterval to any Single read from slot 2.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_PingInterval(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Single v;
            checkType(l,2,out v);
            self.m_PingInterval=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns m_TotalPingCount as an Int32.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_TotalPingCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_TotalPingCount);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Sets m_TotalPingCount on its own. Nothing here keeps it consistent with m_CurrentPingCount.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_TotalPingCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            checkType(l,2,out v);
            self.m_TotalPingCount=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns m_CurrentPingCount as an Int32.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_CurrentPingCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_CurrentPingCount);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Sets m_CurrentPingCount directly. Lua may write a value above m_TotalPingCount, and this
    /// wrapper will not object.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_CurrentPingCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            checkType(l,2,out v);
            self.m_CurrentPingCount=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Delegate setter for m_LeftTimeCountAction, an Action&lt;Single&gt;. It applies the same op
    /// codes as the rank-list notify setter, and reg also registers it without a getter.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_LeftTimeCountAction(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Action<System.Single> v;
            // checkDelegate converts slot 2 to an Action<Single> and returns the op code used just
            // below.
            int op=LuaDelegation.checkDelegate(l,2,out v);
            if(op==0) self.m_LeftTimeCountAction=v;
            else if(op==1) self.m_LeftTimeCountAction+=v;
            else if(op==2) self.m_LeftTimeCountAction-=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads m_iNowIceBulletCount directly, separately from the GetIceBulletCount wrapper.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_iNowIceBulletCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_iNowIceBulletCount);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Overwrites m_iNowIceBulletCount with any Int32, negative values included.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_iNowIceBulletCount(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            checkType(l,2,out v);
            self.m_iNowIceBulletCount=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns m_FoodSkinStartID, one end of a start/end pair.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_FoodSkinStartID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_FoodSkinStartID);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Sets m_FoodSkinStartID alone. Nothing here keeps it at or below m_FoodSkinEndID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_FoodSkinStartID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            checkType(l,2,out v);
            self.m_FoodSkinStartID=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns m_FoodSkinEndID, the other end of the pair.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_FoodSkinEndID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_FoodSkinEndID);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Sets m_FoodSkinEndID without comparing it to the start value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_FoodSkinEndID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            checkType(l,2,out v);
            self.m_FoodSkinEndID=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the Int32 m_GearSkinID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_GearSkinID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_GearSkinID);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Stores an Int32 from slot 2 in m_GearSkinID.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_GearSkinID(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Int32 v;
            checkType(l,2,out v);
            self.m_GearSkinID=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Returns the Double m_TimeOffset.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_m_TimeOffset(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.m_TimeOffset);
            return 2;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Reads m_TimeOffset as a Double from slot 2 and stores it as is.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_m_TimeOffset(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Double v;
            checkType(l,2,out v);
            self.m_TimeOffset=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Delegate setter for UpdateAccelerateState, an Action&lt;Boolean&gt;. It uses the same
    /// op-code scheme: 0 replaces, 1 appends, 2 removes, and anything else changes nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_UpdateAccelerateState(IntPtr l)
    {
        try
        {
            Battle self=(Battle)checkSelf(l);
            System.Action<System.Boolean> v;
            int op=LuaDelegation.checkDelegate(l,2,out v);
            if(op==0) self.UpdateAccelerateState=v;
            else if(op==1) self.UpdateAccelerateState+=v;
            else if(op==2) self.UpdateAccelerateState-=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e)
        {
            return error(l,e);
        }
    }
    /// <summary>
    /// Builds the Lua type for Battle. The type table must be opened first, members added in
    /// between, and createTypeMetatable called last with the constructor; moving a call outside
    /// that bracket would attach it to the wrong table or not at all.
    /// </summary>
    static public void reg(IntPtr l)
    {
        // Opens the table named "Battle"; every addMember call below works on it until
        // createTypeMetatable closes it.
        getTypeTable(l,"Battle");
        // These single-function registrations expose each wrapper under its own method name.
        // Renaming a wrapper therefore changes the name Lua scripts call.
        addMember(l,Init);
        addMember(l,SetMoveReqFunc);
        addMember(l,InitBuffStatus);
        addMember(l,Release);
        addMember(l,Clear);
        addMember(l,GetMainPlayerRank);
        addMember(l,GetMainPlayerBlockNum);
        addMember(l,GetMainPlayerEntityID);
        addMember(l,GetMainPlayerPosition);
        addMember(l,GetPlayerPosition);
        addMember(l,GetMainPlayerVelocity);
        addMember(l,GetMainPlayerStartVelocity);
        addMember(l,GetMainPlayerTargetVelocity);
        addMember(l,GetMainPlayerRotateVelocity);
        addMember(l,GetMainPlayerAngle);
        addMember(l,GetMainPlayerBaseMoveSpeed);
        addMember(l,IsMainPlayerExist);
        addMember(l,IsMainPlayerFixPosition);
        addMember(l,GetMainPlayerRotationRootPosition);
        addMember(l,MainPlayerLocalMoveReq);
        addMember(l,MainPlayerLocalRotateReq);
        addMember(l,GetEntityName);
        addMember(l,IsIceSkill);
        addMember(l,GetIceBulletCount);
        addMember(l,GetEntitySkinID);
        addMember(l,GetMainPlayerSkinID);
        addMember(l,IsTeamBattle);
        addMember(l,GetMainPlayerTeamRank);
        addMember(l,GetMainPlayerTeamBlockNum);
        addMember(l,GetMainPlayerTeamName);
        addMember(l,GetMainPlayerTeamID);
        addMember(l,GetPlayerTeamName);
        addMember(l,IsSameTeamWithMainPlayer);
        addMember(l,GetMainPlayerTeam);
        addMember(l,IsShowMiniMap);
        addMember(l,CollapseRankList);
        addMember(l,ClearRankList);
        addMember(l,GetRoomData);
        addMember(l,GetRoomID);
        addMember(l,ServerTimeReq);
        addMember(l,GetPassMilliSecondFromBatteStart);
        addMember(l,CalcIntervalMilliSecondWithBatteServerNow);
        addMember(l,CalcBattleServerTimeByPassMilliSecond);
        addMember(l,IsMainPlayerAccelerating);
        addMember(l,GetMainPlayerSkillID);
        addMember(l,OnMsgSatelliteAdd);
        addMember(l,DDDD);
        addMember(l,OnMsgSatellateDrableAway);
        addMember(l,GetMainPlayerKillCount);
        addMember(l,GetMainPlayerDeathCount);
        addMember(l,OnMsgDebug);
        // Field registrations take a Lua-side name, a getter, a setter and a final true that marks
        // them as instance members read on a Battle object.
        addMember(l,"m_fViewAreaEffectCircleScale",get_m_fViewAreaEffectCircleScale,set_m_fViewAreaEffectCircleScale,true);
        addMember(l,"m_AccelerateBlockNumThreshold",get_m_AccelerateBlockNumThreshold,set_m_AccelerateBlockNumThreshold,true);
        addMember(l,"m_BattleType",get_m_BattleType,set_m_BattleType,true);
        addMember(l,"m_IsNetException",get_m_IsNetException,set_m_IsNetException,true);
        addMember(l,"m_BlockGenerateType",get_m_BlockGenerateType,set_m_BlockGenerateType,true);
        addMember(l,"m_IsGameOver",get_m_IsGameOver,set_m_IsGameOver,true);
        addMember(l,"m_NetManager",get_m_NetManager,set_m_NetManager,true);
        // A null getter makes this delegate field write-only from Lua. The same holds for
        // m_LeftTimeCountAction and UpdateAccelerateState below.
        addMember(l,"m_ActionRankListUpdateNotify",null,set_m_ActionRankListUpdateNotify,true);
        addMember(l,"m_MVPEntityID",get_m_MVPEntityID,set_m_MVPEntityID,true);
        addMember(l,"m_PingInterval",get_m_PingInterval,set_m_PingInterval,true);
        addMember(l,"m_TotalPingCount",get_m_TotalPingCount,set_m_TotalPingCount,true);
        addMember(l,"m_CurrentPingCount",get_m_CurrentPingCount,set_m_CurrentPingCount,true);
        addMember(l,"m_LeftTimeCountAction",null,set_m_LeftTimeCountAction,true);
        addMember(l,"m_iNowIceBulletCount",get_m_iNowIceBulletCount,set_m_iNowIceBulletCount,true);
        addMember(l,"m_FoodSkinStartID",get_m_FoodSkinStartID,set_m_FoodSkinStartID,true);
        addMember(l,"m_FoodSkinEndID",get_m_FoodSkinEndID,set_m_FoodSkinEndID,true);
        addMember(l,"m_GearSkinID",get_m_GearSkinID,set_m_GearSkinID,true);
        addMember(l,"m_TimeOffset",get_m_TimeOffset,set_m_TimeOffset,true);
        addMember(l,"UpdateAccelerateState",null,set_UpdateAccelerateState,true);
        // Seals the type table, links it to typeof(Battle) and installs the constructor wrapper,
        // so Battle() from Lua reaches the constructor method at the top of the file.
        createTypeMetatable(l,constructor, typeof(Battle));
    }
}
