/*
 * Plain data types for battle entities and block-layout tasks. Entity holds an entity's identity,
 * team, movement, rotation, effect and portrait values along with its EntityBlock cells. TaskUnit
 * carries an entity's positions and earlier block info and hands a TaskResult to its onFinish
 * callback. The types only carry values between other code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BattleMSG;
namespace BattleMSG
{
    public struct Entity
    {
        public uint entityId;
        public ushort blocksLength;
        /// <summary>
        /// Nothing in the struct ties blocksLength to this array's length.
        /// </summary>
        public EntityBlock[] blocks;
        public ushort skinId;
        public ushort roleNameLength;
        public string roleName;
        public uint teamID;
        public ushort teamNameLength;
        public string teamName;
        public uint protectTime;

        public byte entityType;

        public uint moveTime;        
        public ushort startPosX;
        public ushort startPosY;
        public short startSpeedX;
        public short startSpeedY;
        public short targetSpeedX;
        public short targetSpeedY;
        
        public uint rotTime;
        public short rotate;

        public int startAngle;
        public int firstBlockPosX;
        public int firstBlockPosY;
        public int rotateCenterX;
        public int rotateCenterY;
        public int godMode;
        public int turnDuration;
        public ushort baseMoveSpeed;
        public ushort baseRotateSpeed;
        public int haloEffectID;
        public int moveEffectID;
        public int killEffectID;
        public uint heroID;
        public ushort IconLen;
        public string portrait;        
    }
    public struct EntityBlock
    {
        public short x;
        public short y;
    }
    public struct GeneratedBlock
    {
        public short x;
        public short y;
        public short size;
    }
}
public class TaskUnit
{
    public bool isUseServerCoreBlockInfo = false;
    /// <summary>
    /// Created with each TaskUnit, so this field never starts out null.
    /// </summary>
    public BlockUnitInfo coreBlockInfo=new BlockUnitInfo();
    public uint entityID;
    public BetterList<Vector2> positionList;
    public LinkedList<BlockUnitInfo> lastListBlockInfo;
    /// <summary>
    /// Receives the TaskResult; both types carry entityID, so a result can be paired with its
    /// request.
    /// </summary>
    public Action<TaskResult> onFinish;
    public TaskType taskType;
}
public class TaskResult
{
    public uint entityID;
    public Rect rectBlock;
    public BlockUnitInfo coreBlockInfo;
    public BlockUnitInfo maxBlockInfo;
    public LinkedList<BlockUnitInfo> listBlockInfo;
}
