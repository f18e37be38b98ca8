/*
 * A MemoryStream is wrapped with a BinaryWriter, so each Push appends at the stream's one shared
 * position. Reset rewinds that position so the same builder can be reused.
 */
using System.IO;

namespace ZalviTix
{
    /// <summary>
    /// Growing byte buffer that packets and messages are written into, every value little-endian.
    /// GetBuff returns only what was pushed since the last Reset.
    /// </summary>
    public class BuffBuilder
    {
        private MemoryStream m_stream;
        private BinaryWriter m_writer;

        public BuffBuilder(int size)
        {
            // size is only the starting capacity; the stream grows once pushes exceed it.
            m_stream = new MemoryStream(size);
            m_writer = new BinaryWriter(m_stream);
        }

        public void Reset()
        {
            // Cutting the length to 0 also moves the write position back to 0, while the allocated
            // capacity is kept.
            m_stream.SetLength(0);
        }

        public byte[] GetBuff()
        {
            // ToArray copies the bytes up to the length into a new array, so later pushes do not
            // change a buffer already returned.
            return m_stream.ToArray();
        }

        public void PushBytes(byte[] buff)
        {
            // A null array writes nothing, not even a length.
            if (buff != null)
            {
                m_writer.Write(buff);
            }
        }

        public void PushRangeBuff(byte[] buff, int len)
        {
            // Writes only the first len bytes of buff.
            m_writer.Write(buff, 0, len);
        }

        public void PushByte(byte value) { m_writer.Write(value); }
        public void PushSByte(sbyte value) { m_writer.Write(value); }
        public void PushBool(bool value) { m_writer.Write(value); }
        public void PushInt16(short value) { m_writer.Write(value); }
        public void PushUint16(ushort value) { m_writer.Write(value); }
        public void PushInt(int value) { m_writer.Write(value); }
        public void PushUint32(uint value) { m_writer.Write(value); }
        public void PushInt64(long value) { m_writer.Write(value); }
        public void PushUint64(ulong value) { m_writer.Write(value); }
        public void PushFloat(float value) { m_writer.Write(value); }
        public void PushDouble(double value) { m_writer.Write(value); }
    }
}
