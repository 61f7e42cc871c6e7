/*
 * Message contracts for protobuf-net, where each class is one message and each ProtoMember number
 * is its wire tag. These tags, and the four ids of the reliable layer, must match the peer's
 * schema. Fields marked TwosComplement are plain varints, so a negative int or long takes ten
 * bytes on the wire. The reliable layer's request carries a sequence number and a wrapped frame,
 * and its response carries an ack.
 */
using System;
using ProtoBuf;

namespace MSG
{
    /// <summary>The ids of the reliable ("important") layer, handled by NetManager itself.</summary>
    public enum MSG
    {
        /// <summary>
        /// These values are the ids sent on the wire, so renumbering one breaks the exchange with
        /// any peer that keeps the old number.
        /// </summary>
        C2S_ImportantPacketReq = 140,
        C2S_ImportantPacketResp = 141,
        S2C_ImportantPacketReq = 142,
        S2C_ImportantPacketResp = 143,
    }

    /// <summary>data is a whole inner frame (length, id, payload), RC4'd on its own when encryption is on.</summary>
    [Serializable, ProtoContract(Name = @"Important_Packet_Req")]
    public class Important_Packet_Req
    {
        /// <summary>
        /// seq is an unsigned varint: 0 to 127 takes one byte, 128 to 16383 takes two, and the
        /// largest values take five.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"seq", DataFormat = DataFormat.TwosComplement)]
        public uint seq { get; set; }

        /// <summary>
        /// The bytes are written length-prefixed and unchanged by the serializer, so an encrypted
        /// inner frame passes through intact.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"data", DataFormat = DataFormat.Default)]
        public byte[] data { get; set; }
    }

    [Serializable, ProtoContract(Name = @"Important_Packet_Resp")]
    public class Important_Packet_Resp
    {
        [ProtoMember(1, IsRequired = true, Name = @"ack", DataFormat = DataFormat.TwosComplement)]
        public uint ack { get; set; }
    }

    /// <summary>An entry of SC_Rank_Info; only the Lua side reads its fields.</summary>
    [Serializable, ProtoContract(Name = @"Rank_Item")]
    public class Rank_Item
    {
    }

    [Serializable, ProtoContract(Name = @"CS_Ping")]
    public class CS_Ping
    {
        /// <summary>
        /// This ctime is a 32-bit uint, unlike the long in CS_Time_Req. SC_Ping uses the same tag
        /// and type, so a value copied from one message fits the other.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ctime", DataFormat = DataFormat.TwosComplement)]
        public uint ctime { get; set; }
    }

    [Serializable, ProtoContract(Name = @"SC_Ping")]
    public class SC_Ping
    {
        [ProtoMember(1, IsRequired = true, Name = @"ctime", DataFormat = DataFormat.TwosComplement)]
        public uint ctime { get; set; }
    }

    /// <summary>ctime: the client's DateTime.ToBinary().</summary>
    [Serializable, ProtoContract(Name = @"CS_Time_Req")]
    public class CS_Time_Req
    {
        /// <summary>
        /// DateTime.ToBinary sets the top bit for a local time, so that value is negative and takes
        /// ten bytes here. DateTime.FromBinary turns it back into the same DateTime.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ctime", DataFormat = DataFormat.TwosComplement)]
        public long ctime { get; set; }
    }

    /// <summary>ctime echoed; stime: the server's clock in Unix epoch milliseconds, UTC.</summary>
    [Serializable, ProtoContract(Name = @"SC_Time_Ack")]
    public class SC_Time_Ack
    {
        [ProtoMember(1, IsRequired = true, Name = @"ctime", DataFormat = DataFormat.TwosComplement)]
        public long ctime { get; set; }

        /// <summary>
        /// stime counts milliseconds, while a DateTime tick is 100 nanoseconds, so one stime
        /// millisecond equals 10,000 ticks.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"stime", DataFormat = DataFormat.TwosComplement)]
        public long stime { get; set; }
    }

    [Serializable, ProtoContract(Name = @"CS_Debug")]
    public class CS_Debug
    {
        [ProtoMember(1, IsRequired = true, Name = @"msg", DataFormat = DataFormat.Default)]
        public string msg { get; set; }
    }

    [Serializable, ProtoContract(Name = @"SC_Debug")]
    public class SC_Debug
    {
        [ProtoMember(1, IsRequired = true, Name = @"msg", DataFormat = DataFormat.Default)]
        public string msg { get; set; }
    }

    [Serializable, ProtoContract(Name = @"SC_kill_ntf")]
    public class SC_kill_ntf
    {
        /// <summary>
        /// This message and SC_First_Kill_ntf have identical fields and tags, so only the message
        /// type chosen to decode the bytes tells them apart.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"killerEid", DataFormat = DataFormat.TwosComplement)]
        public uint killerEid { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"deadEid", DataFormat = DataFormat.TwosComplement)]
        public uint deadEid { get; set; }
    }

    [Serializable, ProtoContract(Name = @"SC_First_Kill_ntf")]
    public class SC_First_Kill_ntf
    {
        [ProtoMember(1, IsRequired = true, Name = @"killerEid", DataFormat = DataFormat.TwosComplement)]
        public uint killerEid { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"deadEid", DataFormat = DataFormat.TwosComplement)]
        public uint deadEid { get; set; }
    }

    /// <summary>cd in milliseconds.</summary>
    [Serializable, ProtoContract(Name = @"SC_Spray")]
    public class SC_Spray
    {
        /// <summary>
        /// A bool with DataFormat.Default is written as a one-byte varint, 0 or 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"isTriggerByCastSkill", DataFormat = DataFormat.Default)]
        public bool isTriggerByCastSkill { get; set; }

        /// <summary>
        /// For example, cd 2500 is 2.5 seconds. Dividing by 1000f keeps the fraction, while the
        /// integer division 2500 / 1000 gives 2.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"cd", DataFormat = DataFormat.TwosComplement)]
        public uint cd { get; set; }
    }

    [Serializable, ProtoContract(Name = @"SC_Sync_Spray_CD")]
    public class SC_Sync_Spray_CD
    {
        [ProtoMember(1, IsRequired = true, Name = @"entityId", DataFormat = DataFormat.TwosComplement)]
        public uint entityId { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"cd", DataFormat = DataFormat.TwosComplement)]
        public uint cd { get; set; }
    }

    [Serializable, ProtoContract(Name = @"SC_Sync_Mvp")]
    public class SC_Sync_Mvp
    {
        [ProtoMember(1, IsRequired = true, Name = @"entityId", DataFormat = DataFormat.TwosComplement)]
        public uint entityId { get; set; }
    }

    /// <summary>The core block's index times SystemConfig.FloatIntRate gives its position.</summary>
    [Serializable, ProtoContract(Name = @"SC_Update_Core_Block")]
    public class SC_Update_Core_Block
    {
        [ProtoMember(1, IsRequired = true, Name = @"entityId", DataFormat = DataFormat.TwosComplement)]
        public uint entityId { get; set; }

        /// <summary>
        /// The indices are signed, so a negative index is valid but is sent as a ten-byte varint.
        /// coreBlockSize is unsigned.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"coreBlockIndexX", DataFormat = DataFormat.TwosComplement)]
        public int coreBlockIndexX { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"coreBlockIndexY", DataFormat = DataFormat.TwosComplement)]
        public int coreBlockIndexY { get; set; }

        [ProtoMember(4, IsRequired = true, Name = @"coreBlockSize", DataFormat = DataFormat.TwosComplement)]
        public uint coreBlockSize { get; set; }
    }
}
