namespace BattleMSG
{
    /// <summary>
    /// A food of frame 60, or one generated locally; positions and angle are in hundredths.
    /// </summary>
    public struct FoodInfo
    {
        public uint entityId;
        public ushort posX;
        public ushort posY;
        public int angle;
        public ushort toPosX;
        public ushort toPosY;
        public ushort skinId;
        public short isMoveToTarget;
    }

    /// <summary>
    /// A gear of frame 61 (or a protect count of frame 66); entityType is the server's EntityType.
    /// </summary>
    public struct GearInfo
    {
        public uint entityId;
        public ushort posX;
        public ushort posY;
        public ushort size;
        public ushort skinId;
        public uint protectTime;
        public short protectCount;
        public byte entityType;
    }

    /// <summary>
    /// A bullet of frame 80: it flies from start to end in flyTime milliseconds.
    /// </summary>
    public struct BulletInfo
    {
        public uint entityId;
        public uint flyTime;
        public short startPosX;
        public short startPosY;
        public short endPosX;
        public short endPosY;
        public ushort size;
        public ushort skinID;
        public byte protectCount;
    }

    /// <summary>
    /// Cells cut off a body (frame 65) and the seed, first id and transform of the foods they drop.
    /// </summary>
    public struct EntityUpdate
    {
        public uint entityId;
        public ushort delLength;
        public BetterList<GeneratedBlock> delList;
        public uint startEntityId;
        public int angle;
        public short centerX;
        public short centerY;
        public short rotateCenterX;
        public short rotateCenterY;
        public uint seed;
        public byte foodRate;
    }

    /// <summary>
    /// A move of frame 67 (or 52): position and velocities at server time stime, in hundredths.
    /// </summary>
    public struct SC_Sync_Move
    {
        public uint entityId;
        public ushort posX;
        public ushort posY;
        public short velX;
        public short velY;
        public uint stime;
        public short startVexX;
        public short startVexY;
    }

    /// <summary>
    /// A rotation of frame 68: speed, angle at server time stime and the rotation root, in hundredths.
    /// </summary>
    public struct SC_Sync_Rotate
    {
        public uint entityId;
        public short rotate;
        public int angle;
        public uint stime;
        public short firstBlockPosX;
        public short firstBlockPosY;
    }
}
