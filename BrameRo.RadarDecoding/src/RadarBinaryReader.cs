using System;
using System.IO;

namespace BrameRo.RadarDecoding
{
    /// <summary>
    /// Reads the big-endian halfwords and fullwords of a Level III product.
    /// </summary>
    public class RadarBinaryReader : BinaryReader
    {
        /// <summary>
        /// The encoding governs only the inherited character and string reads; the big-endian
        /// helpers below work on raw bytes.
        /// </summary>
        public RadarBinaryReader(Stream stream) : base(stream, System.Text.Encoding.ASCII) { }

        public short ReadInt16BigEndians()
        {
            byte[] b = ReadExactly(2);
            // The first byte is the high byte, and the cast keeps the sign, so bytes FF FE read as
            // -2.
            return (short)((b[0] << 8) | b[1]);
        }

        public int ReadInt32BigEndians()
        {
            byte[] b = ReadExactly(4);
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }

        /// <summary>
        /// ReadBytes returns fewer bytes at the end of the stream, so a short read throws instead
        /// of yielding a partial value.
        /// </summary>
        public byte[] ReadExactly(int count)
        {
            byte[] b = ReadBytes(count);
            if (b.Length < count)
                throw new EndOfStreamException();
            return b;
        }
    }
}
