using System;
using System.Text;

/// <summary>
/// Reads and writes the binary fields of network frames, little-endian. Buffer is a field so
/// that RC4 can work on it in place (by ref); Pos is the next byte to read or write.
/// </summary>
public class BytesStream
{
    public byte[] Buffer;
    public int Pos;

    public BytesStream() : this(0)
    {
    }

    public BytesStream(int capacity)
    {
        Buffer = new byte[capacity];
    }

    public BytesStream(byte[] data)
    {
        RestBytes(data, 0);
    }

    // Reads data from offset on; data itself becomes Buffer (no copy).
    public void RestBytes(byte[] data, int offset)
    {
        Buffer = data;
        Pos = offset;
    }

    public void Write(int value)
    {
        Write((uint)value, 4);
    }

    public void Write(ushort value)
    {
        Write(value, 2);
    }

    public void Write(byte[] bytes, int offset, int count)
    {
        Array.Copy(bytes, offset, Buffer, Pos, count);
        Pos += count;
    }

    private void Write(uint value, int count)
    {
        for (int i = 0; i < count; ++i)
        {
            Buffer[Pos++] = (byte)(value >> (8 * i));
        }
    }

    private uint Read(int count)
    {
        uint value = 0;
        for (int i = 0; i < count; ++i)
        {
            value |= (uint)Buffer[Pos++] << (8 * i);
        }
        return value;
    }

    public byte ReadByte()
    {
        return (byte)Read(1);
    }

    public short ReadInt16()
    {
        return (short)Read(2);
    }

    public ushort ReadUInt16()
    {
        return (ushort)Read(2);
    }

    public int ReadInt32()
    {
        return (int)Read(4);
    }

    public uint ReadUInt32()
    {
        return Read(4);
    }

    // An id below 2^24 as a varint: 7 bits a byte, low bits first, the high bit set on every byte
    // but the last (1 byte up to 127, 2 up to 16383, 3 up to 2097151, else 4).
    public uint ReadVariantUInt24()
    {
        uint value = 0;
        for (int shift = 0; shift < 28; shift += 7)
        {
            byte b = ReadByte();
            value |= (uint)(b & 0x7F) << shift;
            if (b < 0x80)
            {
                return value;
            }
        }
        throw new FormatException("BytesStream: variant uint24 longer than 4 bytes");
    }

    // A new array each time.
    public byte[] ReadBytes(int count)
    {
        byte[] bytes = new byte[count];
        Array.Copy(Buffer, Pos, bytes, 0, count);
        Pos += count;
        return bytes;
    }

    public string ReadUTF8String(int byteCount)
    {
        return Encoding.UTF8.GetString(ReadBytes(byteCount));
    }
}
