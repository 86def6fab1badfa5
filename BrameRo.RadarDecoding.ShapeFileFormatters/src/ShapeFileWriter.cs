/*
 * Writes a polygon shapefile as three parallel files sharing one base name: .shp geometry, .shx
 * index and a .dbf attribute table. The constructor writes all three headers with placeholders;
 * each Write appends one polygon record and its index entry and widens a file-wide bounding box.
 * WriteData appends raw attribute bytes to the table. Close patches the placeholders (record
 * count, file lengths, bounds) by seeking back, so it must run last and exactly once.
 */
using System;
using System.Text;
using System.IO;
using BrameRo.RadarDecoding.ShapeFileFormatters.Elements;

namespace BrameRo.RadarDecoding.ShapeFileFormatters
{
    public class ShapeFileWriter
    {
        /// <summary>
        /// File-wide box across all polygons, written into both headers at Close.
        /// </summary>
        private Point3D min = new Point3D(Double.MaxValue, Double.MaxValue, Double.MaxValue);
        private Point3D max = new Point3D(Double.MinValue, Double.MinValue, Double.MinValue);

        private void UpdateBounds(Point3D p)
        {
            min = new Point3D(Math.Min(p.X, min.X), Math.Min(p.Y, min.Y), Math.Min(p.Z, min.Z));
            max = new Point3D(Math.Max(p.X, max.X), Math.Max(p.Y, max.Y), Math.Max(p.Z, max.Z));
        }

        private FileStream dbfFile;
        private BinaryWriter dbfWriter;
        private FileStream shpFile;
        private BinaryWriter shpWriter;
        private FileStream shxFile;
        private BinaryWriter shxWriter;

        /// <summary>
        /// Incremented before each record is written, so record numbers start at 1.
        /// </summary>
        private UInt32 numberOfRecords = 0;


        public ShapeFileWriter(String fileName)
        {

            dbfFile = new FileStream(fileName + ".dbf", FileMode.Create);
            dbfWriter = new BinaryWriter(dbfFile, Encoding.UTF8);
            // Two fields with a 9-byte record: 1 deletion-flag byte plus widths 3 and 5.
            WriteDBFHeader(2, 9);
            AddField("VALUE", FieldType.Number, 3, 0);
            AddField("ZRAD", FieldType.Number, 5, 0);
            // 0x0D ends the field descriptor list.
            dbfWriter.Write((byte)13);


            shpFile = new FileStream(fileName + ".shp", FileMode.Create);
            shpWriter = new BinaryWriter(shpFile, Encoding.UTF8);
            WriteSHPHeader(ShapeType.Polygon);

            shxFile = new FileStream(fileName + ".shx", FileMode.Create);
            shxWriter = new BinaryWriter(shxFile, Encoding.UTF8);
            WriteSHXHeader(ShapeType.Polygon);
        }

        /// <summary>
        /// Reverses the byte order so that BinaryWriter, which writes little-endian, puts
        /// big-endian bytes on disk. Bit 7 of the low byte is split off and restored as bit 31, so
        /// the result is a full reversal: 9994 (0x0000270A) becomes 0x0A270000, stored as 00 00 27
        /// 0A.
        /// </summary>
        private UInt32 SwapBytes(UInt32 s)
        {
            UInt32 buffer;

            UInt32 b0 = s & 0x7f; //only keep 7bits
            bool negAsScaleFactor = (s & 0x80) != 0;
            s >>= 8;
            UInt32 b1 = s & 0xff;
            s >>= 8;
            UInt32 b2 = s & 0xff;
            s >>= 8;
            UInt32 b3 = s & 0xff;
            buffer = ((((b0 * 256) + b1) * 256) + b2) * 256 + b3;

            if (negAsScaleFactor)
            {
                return buffer | 0x80000000;
            }
            else return buffer;
        }

        /// <summary>
        /// 100-byte header: 4 file code, 20 unused, 4 length at offset 24, 4 version, 4 type, 64
        /// bounds from offset 36. Version and type stay little-endian.
        /// </summary>
        private void WriteSHPHeader(ShapeType shapeType)
        {
            shpWriter.Write(SwapBytes(9994));

            // unused 5 ints
            shpWriter.Write((int)0);
            shpWriter.Write((int)0);
            shpWriter.Write((int)0);
            shpWriter.Write((int)0);
            shpWriter.Write((int)0);

            shpWriter.Write((int)0);                // size in units of 16 bit - write later

            shpWriter.Write((int)1000);             // version 1000

            shpWriter.Write((int)shapeType);        // shape type

            // Room for eight doubles; Close fills only the first four (X and Y min and max).
            shpWriter.Write((byte[])new byte[64]);  // max,min bounds - auf später

        }

        /// <summary>
        /// Same 100-byte layout as the .shp header, with the same offsets patched at Close.
        /// </summary>
        private void WriteSHXHeader(ShapeType shapeType)
        {
            shxWriter.Write(SwapBytes(9994));

            // unused 5 ints
            shxWriter.Write((int)0);
            shxWriter.Write((int)0);
            shxWriter.Write((int)0);
            shxWriter.Write((int)0);
            shxWriter.Write((int)0);

            shxWriter.Write((int)0);                // size in units of 16 bit - write later

            shxWriter.Write((int)1000);             // version 1000

            shxWriter.Write((int)shapeType);        // shape type

            shxWriter.Write((byte[])new byte[64]);  // max,min bounds - auf später

        }


        /// <summary>
        /// 32 bytes: 1 version, 3 date bytes (year minus 1900), 4 record count at offset 4, 2
        /// header length, 2 record length, 17 zero bytes, 3 ASCII characters.
        /// </summary>
        private void WriteDBFHeader(short numberOfFields, short recordLength)
        {
            dbfWriter.Write((byte)3);
            dbfWriter.Write((byte)(DateTime.Today.Year - 1900));
            dbfWriter.Write((byte)DateTime.Today.Month);
            dbfWriter.Write((byte)DateTime.Today.Day);

            dbfWriter.Write((int)0);                // number of records

            // 32 header bytes, 32 per field and 1 terminator: 97 for two fields.
            dbfWriter.Write((short)((32+1) + numberOfFields * 32));  // header length
            dbfWriter.Write(recordLength);                          // record length

            dbfWriter.Write((byte[])new byte[17]);
            dbfWriter.Write("WxA".ToCharArray());
        }

        public enum FieldType
        {
            String,Number
        }
        
        
        /// <summary>
        /// 32-byte descriptor: the name is cut or zero-padded to 11 bytes plus a type letter, then
        /// 4 zero bytes, then stringLength and width as bytes 16 and 17, then 14 zero bytes.
        /// </summary>
        private void AddField(String fieldName, FieldType type, int stringLength, int width)
        {
            String name = (fieldName + new string('\0', 11)).Substring(0, 11);
            switch (type)
            {
                case FieldType.Number:
                    name += "N";
                    break;
                case FieldType.String:
                    name += "C";
                    break;
            }
            dbfWriter.Write(name.ToCharArray());
            dbfWriter.Write((int)0);
            dbfWriter.Write((byte)stringLength);
            dbfWriter.Write((byte)width);
            dbfWriter.Write(new byte[14]);
        }

        /// <summary>
        /// Bounds come from the rings directly, not from the polygon's own box.
        /// </summary>
        public void Write(Polygon polygon)
        {
            for (int i = 0; i < polygon.NumberOfRings; i++)
            {
                foreach (Point2D p in polygon[i])
                {
                    UpdateBounds(p);
                }

            }
            numberOfRecords++;

            // Captured before the record header, so the index points at the header itself.
            UInt32 position = (UInt32)shpWriter.BaseStream.Position;
            shpWriter.Write(SwapBytes(numberOfRecords));
            // Lengths count 16-bit words of content only, excluding the 8-byte header; the
            // 128-byte example above gives 64.
            shpWriter.Write(SwapBytes((UInt32)(polygon.SizeInBytes / 2)));
            polygon.Save(shpWriter);

            // The first record starts at byte 100, giving offset 50.
            shxWriter.Write(SwapBytes(position / 2));
            shxWriter.Write(SwapBytes((UInt32)(polygon.SizeInBytes / 2)));

        }

        public void Close()
        {
            // 0x1A marks the end of the table data.
            dbfWriter.Write((byte)0x1A);
            dbfWriter.Seek(4, SeekOrigin.Begin);
            // Little-endian, as the dBase count field expects.
            dbfWriter.Write((UInt32)numberOfRecords);
            dbfFile.Close();

            // Read before seeking, because the end position is the total file length; halved to
            // 16-bit words.
            UInt32 position = (UInt32)shpWriter.BaseStream.Position;
            shpWriter.Seek(24, SeekOrigin.Begin);
            shpWriter.Write(SwapBytes(position / 2));

            shpWriter.Seek(36, SeekOrigin.Begin);
            shpWriter.Write(min.X);
            shpWriter.Write(min.Y);
            shpWriter.Write(max.X);
            shpWriter.Write(max.Y);

            shpFile.Close();


            position = (UInt32)shxWriter.BaseStream.Position;
            shxWriter.Seek(24, SeekOrigin.Begin);
            shxWriter.Write(SwapBytes(position / 2));

            shxWriter.Seek(36, SeekOrigin.Begin);
            shxWriter.Write(min.X);
            shxWriter.Write(min.Y);
            shxWriter.Write(max.X);
            shxWriter.Write(max.Y);
            
            shxFile.Close();
        }

        /// <summary>
        /// The text goes out as UTF-8 bytes with no padding or length check, so the caller supplies
        /// the 9-byte record layout declared in the constructor, one record per polygon in the same
        /// order.
        /// </summary>
        public void WriteData(String dd)
        {
            dbfWriter.Write(dd.ToCharArray());
        }

    }
}
