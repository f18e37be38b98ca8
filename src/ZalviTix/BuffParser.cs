/*
 * The received array is wrapped in a MemoryStream read by a BinaryReader, so each Pop takes bytes
 * from one shared position. Values must be popped in the order they were pushed.
 */
using System.IO;

namespace ZalviTix
{
    /// <summary>
    /// Reads little-endian values in order from a received packet or message body.
    /// </summary>
    public class BuffParser
    {
        private BinaryReader m_reader;

        public BuffParser(byte[] buff)
        {
            m_reader = new BinaryReader(new MemoryStream(buff));
        }

        public byte[] PopBytes(int len)
        {
            // Near the end, ReadBytes returns fewer than len bytes rather than failing, so a short
            // body gives a short array.
            return m_reader.ReadBytes(len);
        }

        public byte PopByte() { return m_reader.ReadByte(); }
        public sbyte PopSByte() { return m_reader.ReadSByte(); }
        public bool PopBool() { return m_reader.ReadBoolean(); }
        public short PopInt16() { return m_reader.ReadInt16(); }
        public ushort PopUint16() { return m_reader.ReadUInt16(); }
        /// <summary>
        /// The fixed-size reads throw EndOfStreamException when fewer bytes remain than the type
        /// needs, for example PopInt with 3 bytes left.
        /// </summary>
        public int PopInt() { return m_reader.ReadInt32(); }
        public uint PopUint32() { return m_reader.ReadUInt32(); }
        public long PopInt64() { return m_reader.ReadInt64(); }
        public ulong PopUint64() { return m_reader.ReadUInt64(); }
        public float PopFloat() { return m_reader.ReadSingle(); }
        public double PopDouble() { return m_reader.ReadDouble(); }
    }
}
