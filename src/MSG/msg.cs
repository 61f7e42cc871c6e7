#pragma warning disable CS1591, CS0612, CS3021
namespace MSG
{

	[global::ProtoBuf.ProtoContract(Name=@"SC_StartGame")]
	[global::System.Serializable]
	public partial class SC_StartGame : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Start-of-session settings in 18 numbered fields. Fields 1–12 and 14 are IsRequired, so
		/// protobuf-net writes them even when zero: code = 0 still costs two bytes, the key 0x08
		/// and then 0x00. Fields 13 and 15–18 are optional with DefaultValue 0, so a zero there is
		/// left off the wire. A reader then gets 0 whether the sender wrote zero or wrote nothing,
		/// so those fields cannot tell the two cases apart.
		/// </summary>
		private uint _code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint code
		{
			get { return _code; }
			set { _code = value; }
		}

		private uint _entityId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"entityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint entityId
		{
			get { return _entityId; }
			set { _entityId = value; }
		}

		/// <summary>
		/// startTime is the only 64-bit field here. TwosComplement on an unsigned type is a plain
		/// varint: startTime = 1000 (0x3E8) is written as the key 0x18 and then the two bytes 0xE8
		/// 0x07. Varints for 32- and 64-bit unsigned types share one encoding, so a value below
		/// 2^32 reads the same in either width.
		/// </summary>
		private ulong _startTime;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ulong startTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}

		private uint _endTime;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		private uint _serverTime;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint serverTime
		{
			get { return _serverTime; }
			set { _serverTime = value; }
		}

		private uint _seed;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint seed
		{
			get { return _seed; }
			set { _seed = value; }
		}

		private uint _skip;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"skip", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint skip
		{
			get { return _skip; }
			set { _skip = value; }
		}

		private uint _roomType;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"roomType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint roomType
		{
			get { return _roomType; }
			set { _roomType = value; }
		}

		private uint _roomId;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}

		private uint _mapWidth;
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"mapWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint mapWidth
		{
			get { return _mapWidth; }
			set { _mapWidth = value; }
		}

		private uint _mapHeight;
		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"mapHeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint mapHeight
		{
			get { return _mapHeight; }
			set { _mapHeight = value; }
		}

		private uint _sceneBgID;
		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"sceneBgID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint sceneBgID
		{
			get { return _sceneBgID; }
			set { _sceneBgID = value; }
		}

		/// <summary>
		/// phaseId is signed and optional. A zero is skipped on write because of DefaultValue.
		/// TwosComplement, not ZigZag, means a negative phaseId is sent as a ten-byte varint, while
		/// a small positive one takes a single byte.
		/// </summary>
		private int _phaseId = default(int);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"phaseId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int phaseId
		{
			get { return _phaseId; }
			set { _phaseId = value; }
		}

		private int _generateType;
		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"generateType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int generateType
		{
			get { return _generateType; }
			set { _generateType = value; }
		}

		private int _hardGearDisTimeSec = default(int);
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"hardGearDisTimeSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hardGearDisTimeSec
		{
			get { return _hardGearDisTimeSec; }
			set { _hardGearDisTimeSec = value; }
		}

		/// <summary>
		/// Field numbers of 16 and above need a two-byte key: field 16 as a varint is 16 &lt;&lt; 3
		/// = 128, written 0x80 0x01. Field 15 still fits in one byte, 0x78, so renumbering fields
		/// across that line changes the message size.
		/// </summary>
		private int _hardGearNewTimeSec = default(int);
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"hardGearNewTimeSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hardGearNewTimeSec
		{
			get { return _hardGearNewTimeSec; }
			set { _hardGearNewTimeSec = value; }
		}

		private uint _sceneID = default(uint);
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"sceneID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint sceneID
		{
			get { return _sceneID; }
			set { _sceneID = value; }
		}

		private uint _maxPartSize = default(uint);
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"maxPartSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint maxPartSize
		{
			get { return _maxPartSize; }
			set { _maxPartSize = value; }
		}
		/// <summary>
		/// Holds the unknown fields read from the wire. It stays null until a parse meets such a
		/// field or GetExtensionObject is called with createIfMissing true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// This is an explicit interface implementation, so code reaches it only through
		/// IExtensible; protobuf-net calls it to store and replay unknown fields. With
		/// createIfMissing false it returns the current object, which may be null, and allocates
		/// nothing.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Flush_Food")]
	[global::System.Serializable]
	public partial class SC_Flush_Food : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Three required uint fields numbered 1–3. SC_Flush_Gear below uses the same numbers and
		/// types, so the bytes of one parse cleanly as the other. Only the type the reader asks for
		/// tells them apart.
		/// </summary>
		private uint _startEntityId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"startEntityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint startEntityId
		{
			get { return _startEntityId; }
			set { _startEntityId = value; }
		}

		private uint _count;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint count
		{
			get { return _count; }
			set { _count = value; }
		}

		private uint _seed;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint seed
		{
			get { return _seed; }
			set { _seed = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Flush_Gear")]
	[global::System.Serializable]
	public partial class SC_Flush_Gear : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Same layout as SC_Flush_Food, but it is a separate contract: renumbering a field here
		/// does not change SC_Flush_Food, and the reverse also holds.
		/// </summary>
		private uint _startEntityId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"startEntityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint startEntityId
		{
			get { return _startEntityId; }
			set { _startEntityId = value; }
		}

		private uint _count;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint count
		{
			get { return _count; }
			set { _count = value; }
		}

		private uint _seed;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint seed
		{
			get { return _seed; }
			set { _seed = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Die")]
	[global::System.Serializable]
	public partial class SC_Die : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// With no fields of its own, an instance serializes to zero bytes unless it kept unknown
		/// fields from an earlier parse. protobuf-net still builds a new object from an empty
		/// payload.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"CS_Move")]
	[global::System.Serializable]
	public partial class CS_Move : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Seven required signed ints. Because DataFormat is TwosComplement, not ZigZag, the sign
		/// affects size: posX = 5 is one byte after the key 0x10, while posX = -5 takes ten bytes.
		/// Negative coordinates or speeds therefore cost more on the wire.
		/// </summary>
		private int _time;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}

		private int _posX;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"posX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int posX
		{
			get { return _posX; }
			set { _posX = value; }
		}

		private int _posY;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"posY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int posY
		{
			get { return _posY; }
			set { _posY = value; }
		}

		/// <summary>
		/// The speed fields take numbers 4–7 here, but 5–8 in SC_Entity_Into_Fov. Values must be
		/// copied property by property between the two types, not by reusing bytes.
		/// </summary>
		private int _startSpeedX;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"startSpeedX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int startSpeedX
		{
			get { return _startSpeedX; }
			set { _startSpeedX = value; }
		}

		private int _startSpeedY;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"startSpeedY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int startSpeedY
		{
			get { return _startSpeedY; }
			set { _startSpeedY = value; }
		}

		private int _targetSpeedX;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"targetSpeedX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int targetSpeedX
		{
			get { return _targetSpeedX; }
			set { _targetSpeedX = value; }
		}

		private int _targetSpeedY;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"targetSpeedY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int targetSpeedY
		{
			get { return _targetSpeedY; }
			set { _targetSpeedY = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"CS_Rotate")]
	[global::System.Serializable]
	public partial class CS_Rotate : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// time, rotate and angle take numbers 1–3, and the firstBlockPos pair takes 4–5.
		/// SC_Entity_Into_Fov carries firstBlockPos under 12–13 and SC_Update_Center under 2–3, so
		/// each type must be read with its own contract.
		/// </summary>
		private int _time;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}

		private int _rotate;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rotate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rotate
		{
			get { return _rotate; }
			set { _rotate = value; }
		}

		private int _angle;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int angle
		{
			get { return _angle; }
			set { _angle = value; }
		}

		private int _firstBlockPosX;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"firstBlockPosX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int firstBlockPosX
		{
			get { return _firstBlockPosX; }
			set { _firstBlockPosX = value; }
		}

		private int _firstBlockPosY;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"firstBlockPosY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int firstBlockPosY
		{
			get { return _firstBlockPosY; }
			set { _firstBlockPosY = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Entity_Into_Fov")]
	[global::System.Serializable]
	public partial class SC_Entity_Into_Fov : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Thirteen required fields, the largest message after SC_StartGame, and entityId is the
		/// only unsigned one. Since every field is required, a serialized instance always carries
		/// all thirteen keys, even when every speed is zero.
		/// </summary>
		private uint _entityId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"entityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint entityId
		{
			get { return _entityId; }
			set { _entityId = value; }
		}

		private int _moveTime;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"moveTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int moveTime
		{
			get { return _moveTime; }
			set { _moveTime = value; }
		}

		private int _startPosX;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"startPosX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int startPosX
		{
			get { return _startPosX; }
			set { _startPosX = value; }
		}

		private int _startPosY;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"startPosY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int startPosY
		{
			get { return _startPosY; }
			set { _startPosY = value; }
		}

		private int _startSpeedX;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"startSpeedX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int startSpeedX
		{
			get { return _startSpeedX; }
			set { _startSpeedX = value; }
		}

		private int _startSpeedY;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"startSpeedY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int startSpeedY
		{
			get { return _startSpeedY; }
			set { _startSpeedY = value; }
		}

		private int _targetSpeedX;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"targetSpeedX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int targetSpeedX
		{
			get { return _targetSpeedX; }
			set { _targetSpeedX = value; }
		}

		private int _targetSpeedY;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"targetSpeedY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int targetSpeedY
		{
			get { return _targetSpeedY; }
			set { _targetSpeedY = value; }
		}

		private int _rotTime;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"rotTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rotTime
		{
			get { return _rotTime; }
			set { _rotTime = value; }
		}

		/// <summary>
		/// rotate and startAngle are signed under TwosComplement, so a negative value takes ten
		/// bytes, the same as for the position and speed fields above.
		/// </summary>
		private int _rotate;
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"rotate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rotate
		{
			get { return _rotate; }
			set { _rotate = value; }
		}

		private int _startAngle;
		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"startAngle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int startAngle
		{
			get { return _startAngle; }
			set { _startAngle = value; }
		}

		private int _firstBlockPosX;
		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"firstBlockPosX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int firstBlockPosX
		{
			get { return _firstBlockPosX; }
			set { _firstBlockPosX = value; }
		}

		private int _firstBlockPosY;
		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"firstBlockPosY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int firstBlockPosY
		{
			get { return _firstBlockPosY; }
			set { _firstBlockPosY = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Entity_Leave_Fov")]
	[global::System.Serializable]
	public partial class SC_Entity_Leave_Fov : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The only field is entityId. entityId = 0 is still written, as the two bytes 0x08 0x00,
		/// because the field is required.
		/// </summary>
		private uint _entityId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"entityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint entityId
		{
			get { return _entityId; }
			set { _entityId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"Attrib")]
	[global::System.Serializable]
	public partial class Attrib : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Element type for SC_Update_Attribs. It is a full message, so each element keeps its own
		/// unknown fields. Renaming attribVlue would not change the binary encoding, which uses
		/// only the number 2.
		/// </summary>
		private int _attribId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"attribId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int attribId
		{
			get { return _attribId; }
			set { _attribId = value; }
		}

		private int _attribVlue;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"attribVlue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int attribVlue
		{
			get { return _attribVlue; }
			set { _attribVlue = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Update_Attribs")]
	[global::System.Serializable]
	public partial class SC_Update_Attribs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Readonly and getter-only. protobuf-net fills the list by adding to this same instance,
		/// so deserializing into an object that already holds items appends to them rather than
		/// replacing them. Each element is written as field 1 with length-prefixed content. An
		/// empty list writes nothing, and because the field is initialized and readonly, a reader
		/// always sees a list and never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::MSG.Attrib> _Attribs = new global::System.Collections.Generic.List<global::MSG.Attrib>();
		[global::ProtoBuf.ProtoMember(1, Name=@"Attribs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::MSG.Attrib> Attribs
		{
			// Callers change the contents through this reference; nothing can swap in a different
			// list.
			get { return _Attribs; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Update_Turn_Duration")]
	[global::System.Serializable]
	public partial class SC_Update_Turn_Duration : global::ProtoBuf.IExtensible
	{
		private uint _entityId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"entityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint entityId
		{
			get { return _entityId; }
			set { _entityId = value; }
		}

		/// <summary>
		/// turnDuration is unsigned. An int cast to it unchecked wraps, so -1 becomes 4294967295,
		/// and that is the value that goes out as a five-byte varint.
		/// </summary>
		private uint _turnDuration;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"turnDuration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint turnDuration
		{
			get { return _turnDuration; }
			set { _turnDuration = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Update_God_Mode")]
	[global::System.Serializable]
	public partial class SC_Update_God_Mode : global::ProtoBuf.IExtensible
	{
		private uint _entityId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"entityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint entityId
		{
			get { return _entityId; }
			set { _entityId = value; }
		}

		/// <summary>
		/// godMode is a signed int rather than a bool, so any value, not just 0 or 1, passes
		/// through unchanged. A negative one costs ten bytes under TwosComplement.
		/// </summary>
		private int _godMode;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"godMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int godMode
		{
			get { return _godMode; }
			set { _godMode = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Update_Kill_Info")]
	[global::System.Serializable]
	public partial class SC_Update_Kill_Info : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Unlike SC_Update_Turn_Duration, SC_Update_God_Mode and SC_Update_Center, this message
		/// has no entityId. The two counts alone do not say which entity they belong to.
		/// </summary>
		private uint _killCount;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"killCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint killCount
		{
			get { return _killCount; }
			set { _killCount = value; }
		}

		private uint _dieCount;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dieCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint dieCount
		{
			get { return _dieCount; }
			set { _dieCount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::ProtoBuf.ProtoContract(Name=@"SC_Update_Center")]
	[global::System.Serializable]
	public partial class SC_Update_Center : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Eight required fields that mix types: the positions, angle, rotate and rotation center
		/// are int, while entityId and stime are uint.
		/// </summary>
		private uint _entityId;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"entityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint entityId
		{
			get { return _entityId; }
			set { _entityId = value; }
		}

		private int _firstBlockPosX;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"firstBlockPosX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int firstBlockPosX
		{
			get { return _firstBlockPosX; }
			set { _firstBlockPosX = value; }
		}

		private int _firstBlockPosY;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"firstBlockPosY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int firstBlockPosY
		{
			get { return _firstBlockPosY; }
			set { _firstBlockPosY = value; }
		}

		private int _angle;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int angle
		{
			get { return _angle; }
			set { _angle = value; }
		}

		private int _rotate;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"rotate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rotate
		{
			get { return _rotate; }
			set { _rotate = value; }
		}

		private int _rotateCenterX;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"rotateCenterX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rotateCenterX
		{
			get { return _rotateCenterX; }
			set { _rotateCenterX = value; }
		}

		private int _rotateCenterY;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"rotateCenterY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rotateCenterY
		{
			get { return _rotateCenterY; }
			set { _rotateCenterY = value; }
		}

		/// <summary>
		/// stime is the last field, number 8, with the key 0x40. stime = 200 is written as 0x40
		/// 0xC8 0x01: the low seven bits of 200 are 0x48, plus the continuation bit, followed by
		/// 200 &gt;&gt; 7 = 1.
		/// </summary>
		private uint _stime;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"stime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint stime
		{
			get { return _stime; }
			set { _stime = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}

#pragma warning restore CS1591, CS0612, CS3021
