// Stand-in for UnityEngine.Networking.NetworkWriter and NetworkReader (Unity UNet): little-endian primitives, strings as a UInt16 byte count and UTF-8.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly byte[] scratch = new byte[8];

        public NetworkWriter() { }

        public void Write(byte value) { stream.WriteByte(value); }
        public void Write(bool value) { stream.WriteByte(value ? (byte)1 : (byte)0); }
        public void Write(short value) { BinaryPrimitives.WriteInt16LittleEndian(scratch, value); stream.Write(scratch, 0, 2); }
        public void Write(int value) { BinaryPrimitives.WriteInt32LittleEndian(scratch, value); stream.Write(scratch, 0, 4); }
        public void Write(long value) { BinaryPrimitives.WriteInt64LittleEndian(scratch, value); stream.Write(scratch, 0, 8); }
        public void Write(float value) { BinaryPrimitives.WriteSingleLittleEndian(scratch, value); stream.Write(scratch, 0, 4); }
        public void Write(Vector2 value) { Write(value.x); Write(value.y); }

        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            // Unity throws for strings of 32768 bytes or more. This stub accepts up to 65535, so
            // longer strings get through here.
            if (bytes.Length > ushort.MaxValue) throw new IndexOutOfRangeException("NetworkWriter: string of " + bytes.Length + " bytes is too long");
            Write((short)bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        // The bytes written so far.
        public byte[] AsArray() { return stream.ToArray(); }
    }

    public class NetworkReader
    {
        readonly byte[] buffer;
        int position;

        public NetworkReader(byte[] buffer) { this.buffer = buffer ?? new byte[0]; }

        public int Position { get { return position; } }
        public int Length { get { return buffer.Length; } }

        public byte ReadByte() { return buffer[Take(1)]; }
        public bool ReadBoolean() { return ReadByte() != 0; }
        public short ReadInt16() { return BinaryPrimitives.ReadInt16LittleEndian(buffer.AsSpan(Take(2))); }
        public ushort ReadUInt16() { return BinaryPrimitives.ReadUInt16LittleEndian(buffer.AsSpan(Take(2))); }
        public int ReadInt32() { return BinaryPrimitives.ReadInt32LittleEndian(buffer.AsSpan(Take(4))); }
        public long ReadInt64() { return BinaryPrimitives.ReadInt64LittleEndian(buffer.AsSpan(Take(8))); }
        public float ReadSingle() { return BinaryPrimitives.ReadSingleLittleEndian(buffer.AsSpan(Take(4))); }
        public string ReadString() { int n = ReadUInt16(); return Encoding.UTF8.GetString(buffer, Take(n), n); }

        // Index of the next count bytes, which are then consumed.
        int Take(int count)
        {
            if (position + count > buffer.Length) throw new IndexOutOfRangeException("NetworkReader: reading " + count + " bytes at " + position + " of " + buffer.Length);
            position += count;
            return position - count;
        }
    }
}
