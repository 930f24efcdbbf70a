/*
 * Packs protocol fields into a growing memory buffer for Send, and reads them back from a received
 * body for UnPack. An instance built empty is used for writing; one built over an array is used
 * for reading. Reads never skip or seek, so each UnPack must read fields in exactly the order its
 * Pack wrote them.
 */
using System;
using System.IO;
using System.Text;

namespace NetProto.Proto
{
    // 包体读写：大端序；字符串与字节数组前置UInt16长度
    public class ByteArray : IDisposable
    {
        private MemoryStream stream;

        public ByteArray()
        {
            stream = new MemoryStream();
        }

        public ByteArray(byte[] data)
        {
            stream = new MemoryStream(data);
        }

        public byte[] ToArray()
        {
            return stream.ToArray();
        }

        public void Dispose()
        {
            stream.Dispose();
        }

        /// <summary>
        /// Emits the low size bytes of v, high byte first. For example, write(0x0102, 2) writes
        /// 0x01 then 0x02. Bits above size bytes are dropped.
        /// </summary>
        private void write(UInt64 v, int size)
        {
            for (int i = size - 1; i >= 0; i--)
            {
                stream.WriteByte((byte)(v >> (8 * i)));
            }
        }

        /// <summary>
        /// Rebuilds the value by shifting in one byte at a time, so bytes 0x01 0x02 give 0x0102.
        /// Running out of data throws EndOfStreamException instead of returning a partial value.
        /// </summary>
        private UInt64 read(int size)
        {
            UInt64 v = 0;
            for (int i = 0; i < size; i++)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    throw new EndOfStreamException();
                }
                v = (v << 8) | (byte)b;
            }
            return v;
        }

        public void WriteBoolean(Boolean v) { write(v ? 1UL : 0UL, 1); }
        public void WriteByte(Byte v) { write(v, 1); }
        public void WriteUnsignedInt8(Byte v) { write(v, 1); }
        public void WriteUnsignedInt16(UInt16 v) { write(v, 2); }
        public void WriteUnsignedInt(UInt32 v) { write(v, 4); }
        /// <summary>
        /// Negative values go out in two's complement: -1 is written as FF FF FF FF, and ReadInt32
        /// turns those bytes back into -1.
        /// </summary>
        public void WriteInt32(Int32 v) { write((UInt32)v, 4); }
        public void WriteUnsignedInt64(UInt64 v) { write(v, 8); }

        public void WriteBytes(byte[] v)
        {
            // The length is cast to 16 bits, so an array must stay under 65536 bytes to read back
            // intact.
            WriteUnsignedInt16((UInt16)v.Length);
            stream.Write(v, 0, v.Length);
        }

        public void WriteUTF(string v)
        {
            // A null string is written as an empty one, so it reads back as "" rather than null.
            WriteBytes(Encoding.UTF8.GetBytes(v ?? string.Empty));
        }

        public Boolean ReadBoolean() { return read(1) != 0; }
        public Byte ReadByte() { return (Byte)read(1); }
        public Byte ReadUnsignedInt8() { return (Byte)read(1); }
        public UInt16 ReadUnsignedInt16() { return (UInt16)read(2); }
        public UInt32 ReadUnsignedInt32() { return (UInt32)read(4); }
        public Int32 ReadInt32() { return (Int32)(UInt32)read(4); }
        public UInt64 ReadUnsignedInt64() { return read(8); }

        public byte[] ReadBytes()
        {
            byte[] v = new byte[ReadUnsignedInt16()];
            // If one Read returns fewer bytes than the prefix announced, the data is treated as
            // truncated.
            if (stream.Read(v, 0, v.Length) < v.Length)
            {
                throw new EndOfStreamException();
            }
            return v;
        }

        public string ReadUTFBytes()
        {
            return Encoding.UTF8.GetString(ReadBytes());
        }
    }
}
