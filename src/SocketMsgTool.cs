// 提供网络数据包长度的计算
using System;

public class SocketMsgTool
{
    public SocketMsgTool() { }
    
    public virtual int GetMsgHeadLength()
    {
        // The header is the size of a UInt32, 4 bytes, and holds the frame length.
        return System.Runtime.InteropServices.Marshal.SizeOf(typeof(UInt32));// uint类型，一个表示大小的字段
    }

    /// <summary>
    /// Reads those 4 bytes at index in machine byte order; on a little-endian machine, the bytes 0C
    /// 00 00 00 give 12.
    /// </summary>
    public virtual uint GetMsgLength(byte[] data, int index)
    {
        int size = GetMsgHeadLength();
        byte[] dataLen = new byte[size];
        Buffer.BlockCopy(data, index, dataLen, 0, size);
        uint dataLength = BitConverter.ToUInt32(dataLen, 0);
        return dataLength;
    }

    // no encrypt
    public virtual bool Encrypt(ref byte[] buffer, int size)
    {
        // The base tool leaves the data unchanged and reports success.
        return true;
    }

    // no decrypt
    public virtual bool Decrypt(ref byte[] buffer, int size)
    {
        return true;
    }
}
