/*
 * Defines protobuf-net message contracts: a rank list with two extra values, a skill-cast message
 * with one field, a larger skill-cast message with a position and an optional nested spray-food
 * block, and a time-clip update. Each class is a plain property bag, and the serializer reads and
 * writes it by tag number, so the numbers in the ProtoMember attributes, not the property names,
 * fix the wire layout. Every class also keeps an extension object so that fields with tags it does
 * not declare are kept when a message is read and written again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace MSG
{
    /// <summary>
    /// The Name given to ProtoContract and ProtoMember only labels the contract for protobuf-net;
    /// the wire carries tag numbers alone, so renaming is harmless but renumbering breaks
    /// compatibility with whatever reads or writes these messages.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SC_Rank_Info")]
    public class SC_Rank_Info : IExtensible
    {

        /// <summary>
        /// A repeated field with no setter, so protobuf-net fills this existing list while reading
        /// instead of replacing it. If the message carries no items it stays empty, never null, and
        /// each Rank_Item read at tag 1 is appended in wire order.
        /// </summary>
        private readonly List<Rank_Item> _info = new List<Rank_Item>();
        [ProtoMember(1, DataFormat = global::ProtoBuf.DataFormat.Default, Name = @"info")]
        public List<Rank_Item> info
        {
            get
            {
                return this._info;
            }
        }

        /// <summary>
        /// Optional with a DefaultValue of 0, so a value of 0 is not written at all; after reading,
        /// 0 cannot tell an absent field from an explicit zero.
        /// </summary>
        private uint _mvpEid = default(uint);
        [DefaultValue(default(uint))]
        [ProtoMember(2, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"mvpEid")]
        public uint mvpEid
        {
            get
            {
                return this._mvpEid;
            }
            set
            {
                this._mvpEid = value;
            }
        }

        /// <summary>
        /// TwosComplement writes a signed int as a plain varint, so a negative rank such as -1
        /// takes ten bytes on the wire, while 0 is skipped like mvpEid.
        /// </summary>
        private int _mainRank = default(int);
        [DefaultValue(default(int))]
        [ProtoMember(3, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"mainRank")]
        public int mainRank
        {
            get
            {
                return this._mainRank;
            }
            set
            {
                this._mainRank = value;
            }
        }

        /// <summary>
        /// Holds fields whose tags this class does not declare; protobuf-net creates it lazily
        /// through GetExtensionObject only when asked to with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Carries only a skill id, and CS_Cast_Skill and SC_Cast_Skill share skillID as the field name
    /// while placing it at different tags, 1 here and 2 there.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CS_Cast_Skill")]
    public class CS_Cast_Skill : IExtensible
    {

        /// <summary>
        /// Marked IsRequired, so protobuf-net writes this field even when it is 0, unlike the
        /// optional fields with DefaultValue above.
        /// </summary>
        private uint _skillID;
        [ProtoMember(1, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"skillID")]
        public uint skillID
        {
            get
            {
                return this._skillID;
            }
            set
            {
                this._skillID = value;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Besides entity and skill ids, carries a signed attack position and may carry the spray-food
    /// parameters as a nested message at tag 5.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SC_Cast_Skill")]
    public class SC_Cast_Skill : IExtensible
    {

        private uint _entityID;
        [ProtoMember(1, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"entityID")]
        public uint entityID
        {
            get
            {
                return this._entityID;
            }
            set
            {
                this._entityID = value;
            }
        }

        private uint _skillID;
        [ProtoMember(2, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"skillID")]
        public uint skillID
        {
            get
            {
                return this._skillID;
            }
            set
            {
                this._skillID = value;
            }
        }

        /// <summary>
        /// Coordinates are signed ints in TwosComplement, so any negative coordinate costs ten
        /// bytes where small positive ones cost one or two.
        /// </summary>
        private int _attackPosX;
        [ProtoMember(3, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"attackPosX")]
        public int attackPosX
        {
            get
            {
                return this._attackPosX;
            }
            set
            {
                this._attackPosX = value;
            }
        }

        private int _attackPosY;
        [ProtoMember(4, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"attackPosY")]
        public int attackPosY
        {
            get
            {
                return this._attackPosY;
            }
            set
            {
                this._attackPosY = value;
            }
        }

        /// <summary>
        /// A reference type defaulting to null, so it is written only when set and reads back as
        /// null when the message has no tag 5; code using it must check for null before reading the
        /// spray values.
        /// </summary>
        private Skill_SprayFood _sprayFoodPara = default(Skill_SprayFood);
        [DefaultValue(default(Skill_SprayFood))]
        [ProtoMember(5, IsRequired = false, DataFormat = global::ProtoBuf.DataFormat.Default, Name = @"sprayFoodPara")]
        public Skill_SprayFood sprayFoodPara
        {
            get
            {
                return this._sprayFoodPara;
            }
            set
            {
                this._sprayFoodPara = value;
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Every field here is required, so a serialized Skill_SprayFood always carries all ten tags,
    /// zeros included.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Skill_SprayFood")]
    public class Skill_SprayFood : IExtensible
    {

        private uint _seed;
        [ProtoMember(1, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"seed")]
        public uint seed
        {
            get
            {
                return this._seed;
            }
            set
            {
                this._seed = value;
            }
        }

        /// <summary>
        /// Used as it stands; nothing in these classes ties it to startFoodId or to the radii
        /// below.
        /// </summary>
        private uint _foocAmount;
        [ProtoMember(2, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"foocAmount")]
        public uint foocAmount
        {
            get
            {
                return this._foocAmount;
            }
            set
            {
                this._foocAmount = value;
            }
        }

        private int _basePx;
        [ProtoMember(3, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"basePx")]
        public int basePx
        {
            get
            {
                return this._basePx;
            }
            set
            {
                this._basePx = value;
            }
        }

        private int _basePy;
        [ProtoMember(4, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"basePy")]
        public int basePy
        {
            get
            {
                return this._basePy;
            }
            set
            {
                this._basePy = value;
            }
        }

        /// <summary>
        /// baseAngle and angleRange are signed, and protobuf-net does not check their range, so the
        /// values a caller sets are the values written and read.
        /// </summary>
        private int _baseAngle;
        [ProtoMember(5, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"baseAngle")]
        public int baseAngle
        {
            get
            {
                return this._baseAngle;
            }
            set
            {
                this._baseAngle = value;
            }
        }

        private int _angleRange;
        [ProtoMember(6, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"angleRange")]
        public int angleRange
        {
            get
            {
                return this._angleRange;
            }
            set
            {
                this._angleRange = value;
            }
        }

        /// <summary>
        /// minR and maxR are unsigned and set separately; nothing here checks that minR is at most
        /// maxR.
        /// </summary>
        private uint _minR;
        [ProtoMember(7, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"minR")]
        public uint minR
        {
            get
            {
                return this._minR;
            }
            set
            {
                this._minR = value;
            }
        }

        private uint _maxR;
        [ProtoMember(8, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"maxR")]
        public uint maxR
        {
            get
            {
                return this._maxR;
            }
            set
            {
                this._maxR = value;
            }
        }

        private uint _startFoodId;
        [ProtoMember(9, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"startFoodId")]
        public uint startFoodId
        {
            get
            {
                return this._startFoodId;
            }
            set
            {
                this._startFoodId = value;
            }
        }

        private uint _skinId;
        [ProtoMember(10, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"skinId")]
        public uint skinId
        {
            get
            {
                return this._skinId;
            }
            set
            {
                this._skinId = value;
            }
        }

        /// <summary>
        /// Same lazy extension store as the other contracts, kept per instance of this nested
        /// message.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Carries three required signed ints, so all three are written on every update even when they
    /// are 0.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SC_Update_TimeClip")]
    public class SC_Update_TimeClip : IExtensible
    {

        /// <summary>
        /// An int in TwosComplement form, so a negative value is written in ten bytes rather than
        /// being rejected.
        /// </summary>
        private int _startTimeMS;
        [ProtoMember(1, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"startTimeMS")]
        public int startTimeMS
        {
            get
            {
                return this._startTimeMS;
            }
            set
            {
                this._startTimeMS = value;
            }
        }

        private int _savedTimeMS;
        [ProtoMember(2, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"savedTimeMS")]
        public int savedTimeMS
        {
            get
            {
                return this._savedTimeMS;
            }
            set
            {
                this._savedTimeMS = value;
            }
        }

        /// <summary>
        /// Like the two fields before it, this is a plain signed value with no check against
        /// savedTimeMS or startTimeMS in this class.
        /// </summary>
        private int _curMaxSavedCount;
        [ProtoMember(3, IsRequired = true, DataFormat = global::ProtoBuf.DataFormat.TwosComplement, Name = @"curMaxSavedCount")]
        public int curMaxSavedCount
        {
            get
            {
                return this._curMaxSavedCount;
            }
            set
            {
                this._curMaxSavedCount = value;
            }
        }

        /// <summary>
        /// Keeps unknown tags from a newer layout of this message so they survive being read and
        /// written again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
