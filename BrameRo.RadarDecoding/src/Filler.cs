using System;
using System.IO;
using BrameRo.RadarDecoding.Shapes;
using ICSharpCode.SharpZipLib.BZip2;

namespace BrameRo.RadarDecoding
{
    /// <summary>
    /// Fills a RadarProduct from the rest of a Level III message, after its message code:
    /// the message header, the product description block and the radial packet of the
    /// symbology block.
    /// </summary>
    public abstract class Filler
    {
        // Message header (18 bytes) and product description block (102 bytes).
        const int HeaderHalfwords = 60;

        /// <summary>
        /// Raised once per radial; the sender is the percentage done, a boxed float.
        /// </summary>
        public event EventHandler ReportProgress;

        protected abstract int PacketCode { get; }

        protected virtual void SetThresholds(RadarProduct.Information info, short[] thresholds) { }

        /// <summary>
        /// Reads the bins of one radial, whose header gives the count.
        /// </summary>
        protected abstract Radial.Info[] ReadRadial(RadarBinaryReader reader, int count);

        public void Fill(RadarBinaryReader reader, RadarProduct product, bool onlyHeader)
        {
            var info = product.Info;
            reader.ReadExactly(14);                     // date, time, length, source, destination
            reader.ReadInt16BigEndians();               // number of blocks

            reader.ReadInt16BigEndians();               // divider
            info.Latitude = reader.ReadInt32BigEndians() / 1000f;
            info.Longitude = reader.ReadInt32BigEndians() / 1000f;
            info.Height = reader.ReadInt16BigEndians() * 0.3048f;   // feet to metres
            reader.ReadInt16BigEndians();               // product code
            info.OperationalMode = (OperationalMode)reader.ReadInt16BigEndians();
            reader.ReadExactly(6);                      // VCP, sequence, volume scan number
            int scanDate = reader.ReadInt16BigEndians();
            int scanTime = reader.ReadInt32BigEndians();
            info.ScanDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddDays(scanDate - 1).AddSeconds(scanTime);
            reader.ReadExactly(10);                     // generation date and time, parameters 1 and 2
            info.ElevationNumber = reader.ReadInt16BigEndians();
            info.ElevationAngle = reader.ReadInt16BigEndians() / 10f;
            var thresholds = new short[16];
            for (int i = 0; i < thresholds.Length; i++)
                thresholds[i] = reader.ReadInt16BigEndians();
            SetThresholds(info, thresholds);
            reader.ReadExactly(8);                      // parameters 4 to 7
            short compression = reader.ReadInt16BigEndians();
            reader.ReadExactly(6);                      // uncompressed size, version, spot blank
            int symbologyOffset = reader.ReadInt32BigEndians();
            reader.ReadExactly(8);                      // graphic and tabular offsets
            if (onlyHeader)
                return;

            if (compression == 1)
                reader = new RadarBinaryReader(new BZip2InputStream(reader.BaseStream) { IsStreamOwner = false });
            reader.ReadExactly((symbologyOffset - HeaderHalfwords) * 2);
            reader.ReadExactly(16);                     // symbology and layer headers

            int packetCode = reader.ReadInt16BigEndians() & 0xffff;
            if (packetCode != PacketCode)
                throw new NotSupportedException("Packet code " + packetCode.ToString("X"));
            reader.ReadInt16BigEndians();               // index of first range bin
            info.NumberOfBins = reader.ReadInt16BigEndians();
            int centerI = reader.ReadInt16BigEndians();
            int centerJ = reader.ReadInt16BigEndians();
            reader.ReadInt16BigEndians();               // range scale factor
            int numberOfRadials = reader.ReadInt16BigEndians();

            for (int r = 0; r < numberOfRadials; r++)
            {
                int count = reader.ReadInt16BigEndians();
                var radial = new Radial();
                radial.StartAngle = reader.ReadInt16BigEndians() / 10f;
                radial.DeltaAngle = reader.ReadInt16BigEndians() / 10f;
                radial.CoordinateI = centerI;
                radial.CoordinateJ = centerJ;
                radial.Data = ReadRadial(reader, count);
                radial.Length = radial.Data.Length;
                product.Add(radial);
                if (ReportProgress != null)
                    ReportProgress((float)(r + 1) * 100f / numberOfRadials, EventArgs.Empty);
            }
        }

        protected static Radial.Info[] ToInfo(byte[] bytes)
        {
            return Array.ConvertAll(bytes, b => new Radial.Info(b));
        }
    }

    /// <summary>
    /// Packet AF1F: run-length radials, count halfwords of run/colour bytes.
    /// </summary>
    public class P19Filler : Filler
    {
        protected override int PacketCode { get { return 0xAF1F; } }

        protected override Radial.Info[] ReadRadial(RadarBinaryReader reader, int count)
        {
            return ToInfo(reader.ReadExactly(count * 2));
        }
    }

    /// <summary>
    /// Packet 16: one level byte per bin, padded to a halfword.
    /// </summary>
    public class P94Filler : Filler
    {
        protected override int PacketCode { get { return 16; } }

        protected override void SetThresholds(RadarProduct.Information info, short[] thresholds)
        {
            var p94 = (RadarProduct.P94Information)info;
            p94.Minimum = thresholds[0] / 10f;
            p94.Increment = thresholds[1] / 10f;
            p94.NumberOfLevels = thresholds[2];
        }

        protected override Radial.Info[] ReadRadial(RadarBinaryReader reader, int count)
        {
            var data = ToInfo(reader.ReadExactly(count));
            if (count % 2 == 1)
                reader.ReadByte();
            return data;
        }
    }
}
