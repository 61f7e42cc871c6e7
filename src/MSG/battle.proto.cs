/*
 * Defines protobuf-net message contracts for battle traffic: adding and removing buffs on lists of
 * entities, a position notification carried in two envelope types, and satellite spawns and
 * release. Each class maps its properties to wire field numbers through ProtoMember, stores values
 * in private fields, and keeps an extension object so that fields it does not recognize survive a
 * read-then-write. Repeated fields are read-only lists created with the object, and the serializer
 * fills them by adding elements. CS_Battle_Info_Notify and SC_Battle_Info_Notify carry the same
 * Battle_Info_Notify payload as field 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using MSG;
using ST = global::System.ComponentModel;
using scg = global::System.Collections.Generic;
namespace MSG
{
    #region Messages
    /// <summary>
    /// bufferID and startTimeMs are marked IsRequired, so protobuf-net writes them even when they
    /// are zero. entityIDList is repeated and writes nothing when it is empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SC_Skill_Add_Buff")]
    public class SC_Skill_Add_Buff : global::ProtoBuf.IExtensible
    {
        private uint _bufferID;
        private int _startTimeMs;
        /// <summary>
        /// Read-only and allocated up front, so deserialization appends into it. Merging a second
        /// message into the same instance adds to the IDs already present instead of replacing
        /// them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<uint> _entityIDList = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"bufferID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint bufferID
        {
            get { return _bufferID; }
            set { _bufferID = value; }
        }
        /// <summary>
        /// The list is not packed, so each ID is written as its own tag plus varint; three IDs mean
        /// three tags and three values.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"entityIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> entityIDList
        {
            get { return _entityIDList; }
        }
        /// <summary>
        /// A signed int with TwosComplement encoding: a negative value such as -1 is sign-extended
        /// to a 10-byte varint, while 1000 takes 2 bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"startTimeMs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int startTimeMs
        {
            get { return _startTimeMs; }
            set { _startTimeMs = value; }
        }
        /// <summary>
        /// Holds unknown fields so they round-trip. GetExtensionObject below creates it only when
        /// createIfMissing is true, so it stays null for messages with no extra fields.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same layout as the add message but with no start time: field 1 names the buff and field 2
    /// lists the affected entities.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SC_Skill_Remove_Buff")]
    public class SC_Skill_Remove_Buff : global::ProtoBuf.IExtensible
    {
        private uint _bufferID;
        private readonly global::System.Collections.Generic.List<uint> _entityIDList = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"bufferID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint bufferID
        {
            get { return _bufferID; }
            set { _bufferID = value; }
        }
        [global::ProtoBuf.ProtoMember(2, Name = @"entityIDList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> entityIDList
        {
            get { return _entityIDList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Shared payload for the two notify envelopes. All four fields are required uints, so
    /// coordinates cannot be negative, and any value up to 4294967295 costs at most 5 varint bytes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Battle_Info_Notify")]
    public class Battle_Info_Notify : global::ProtoBuf.IExtensible
    {
        private uint _type;
        private uint _posX;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint type
        {
            get { return _type; }
            set { _type = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"posX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint posX
        {
            get { return _posX; }
            set { _posX = value; }
        }
        /// <summary>
        /// Fields here are declared between properties, but the wire order follows the ProtoMember
        /// numbers 1 to 4, not declaration order.
        /// </summary>
        private uint _posY;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"posY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint posY
        {
            get { return _posY; }
            set { _posY = value; }
        }
        private uint _entityID;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"entityID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint entityID
        {
            get { return _entityID; }
            set { _entityID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CS_Battle_Info_Notify")]
    public class CS_Battle_Info_Notify : global::ProtoBuf.IExtensible
    {
        private Battle_Info_Notify _content;
        /// <summary>
        /// DataFormat.Default on a class-typed member makes content a length-prefixed nested
        /// message. Its field number and type match the SC envelope below, so both envelopes share
        /// one wire layout.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Battle_Info_Notify content
        {
            get { return _content; }
            set { _content = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SC_Battle_Info_Notify")]
    public class SC_Battle_Info_Notify : global::ProtoBuf.IExtensible
    {
        private Battle_Info_Notify _content;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Battle_Info_Notify content
        {
            get { return _content; }
            set { _content = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// All six fields are required, so every item writes six tagged values, zero or not. rotSpeed
    /// and cfgId are signed, so negative values take the 10-byte form.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SatelliteItem")]
    public class SatelliteItem : global::ProtoBuf.IExtensible
    {
        private uint _eid;
        private uint _masterID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"eid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint eid
        {
            get { return _eid; }
            set { _eid = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"masterID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint masterID
        {
            get { return _masterID; }
            set { _masterID = value; }
        }
        private uint _timeMs;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"timeMs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint timeMs
        {
            get { return _timeMs; }
            set { _timeMs = value; }
        }
        private uint _startAngle;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"startAngle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint startAngle
        {
            get { return _startAngle; }
            set { _startAngle = value; }
        }
        private int _rotSpeed;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"rotSpeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rotSpeed
        {
            get { return _rotSpeed; }
            set { _rotSpeed = value; }
        }
        private int _cfgId;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"cfgId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cfgId
        {
            get { return _cfgId; }
            set { _cfgId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SC_SatelliteAddList")]
    public class SC_SatelliteAddList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each SatelliteItem is written as a separate length-prefixed entry under field 1. Name is
        /// only the field label used in schema output; the wire uses the number.
        /// </summary>
        private readonly global::System.Collections.Generic.List<SatelliteItem> _satellteList = new global::System.Collections.Generic.List<SatelliteItem>();
        [global::ProtoBuf.ProtoMember(1, Name = @"satellteList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<SatelliteItem> satellteList
        {
            get { return _satellteList; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// isDribbleAway uses the Default format, which writes a bool as a varint 0 or 1. Because it is
    /// required, it is written even when false.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SC_SatellteDribbleAway")]
    public class SC_SatellteDribbleAway : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This list is field 1, so it is written before masterID and the flag even though those
        /// are required scalars.
        /// </summary>
        private readonly global::System.Collections.Generic.List<uint> _satelliteIdList = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(1, Name = @"satelliteIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> satelliteIdList
        {
            get { return _satelliteIdList; }
        }

        private uint _masterID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"masterID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint masterID
        {
            get { return _masterID; }
            set { _masterID = value; }
        }
        private bool _isDribbleAway;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"isDribbleAway", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isDribbleAway
        {
            get { return _isDribbleAway; }
            set { _isDribbleAway = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion
}
