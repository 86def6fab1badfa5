// Stand-in for the BrameRo.AviEncoder AVI library: the video stream of an AVI file, its frames
// coded as bottom-up 24 bit DIBs or as JPEG images (MJPG), with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace BrameRo.AviEncoder
{
    public class VideoStream
    {
        private FileStream file;
        private bool compressed;
        private int width;
        private int height;
        private int bitCount;
        private bool topDown;
        private double frameRate;

        // Frames stored in the file (offset and size), then frames added since.
        private List<long> offsets = new List<long>();
        private List<int> sizes = new List<int>();
        private List<byte[]> added = new List<byte[]>();

        internal VideoStream(FileStream file, bool compressed, int width, int height, int bitCount, double frameRate)
        {
            this.file = file;
            this.compressed = compressed;
            this.width = width;
            this.height = Math.Abs(height);
            this.topDown = height < 0;
            this.bitCount = bitCount;
            this.frameRate = frameRate;
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        public int CountFrames
        {
            get { return offsets.Count + added.Count; }
        }

        internal double FrameRate
        {
            get { return frameRate; }
        }

        internal bool Compressed
        {
            get { return compressed; }
        }

        internal bool Changed { get; set; }

        /// <summary>
        /// Adds a frame at the end, coded like the stream; a frame of another size is scaled to the
        /// stream's size. The file is written by AviManager.Close.
        /// </summary>
        public void AddFrame(Bitmap frame)
        {
            added.Add(Encode(frame, compressed));
            Changed = true;
        }

        /// <summary>
        /// Writes all frames to a new file, as JPEG frames when recompress is set and as
        /// uncompressed frames otherwise, and opens that file; newStream is its video stream.
        /// </summary>
        public AviManager DecompressToNewFile(string fileName, bool recompress, out VideoStream newStream)
        {
            AviManager.Write(fileName, this, recompress);
            AviManager result = new AviManager(fileName, true);
            newStream = result.GetVideoStream();
            return result;
        }

        internal void AddStored(long offset, int size)
        {
            offsets.Add(offset);
            sizes.Add(size);
        }

        /// <summary>
        /// The coded bytes of a frame: as stored when the coding matches, otherwise recoded.
        /// </summary>
        internal byte[] GetFrameData(int index, bool compress)
        {
            if (compress == compressed && (compress || bitCount == 24) && !topDown)
            {
                return ReadFrame(index);
            }
            using (Bitmap frame = GetBitmap(index))
            {
                return Encode(frame, compress);
            }
        }

        internal Bitmap GetBitmap(int index)
        {
            byte[] data = ReadFrame(index);
            if (compressed)
            {
                using (MemoryStream ms = new MemoryStream(data))
                using (Image image = Image.FromStream(ms))
                {
                    return new Bitmap(image);
                }
            }

            PixelFormat format = bitCount == 32 ? PixelFormat.Format32bppRgb : PixelFormat.Format24bppRgb;
            int rowBytes = width * bitCount / 8;
            int stride = (rowBytes + 3) & ~3;
            if (data.Length < stride * height)
            {
                throw new InvalidDataException("Frame " + index + " is shorter than its size.");
            }
            Bitmap result = new Bitmap(width, height, format);
            BitmapData bits = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, format);
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(data, (topDown ? y : height - 1 - y) * stride, bits.Scan0 + y * bits.Stride, rowBytes);
            }
            result.UnlockBits(bits);
            return result;
        }

        internal static int DibSize(int width, int height)
        {
            return ((width * 3 + 3) & ~3) * height;
        }

        private byte[] ReadFrame(int index)
        {
            if (index < 0 || index >= CountFrames)
            {
                throw new ArgumentOutOfRangeException("index", "There is no frame " + index + ".");
            }
            if (index >= offsets.Count)
            {
                return added[index - offsets.Count];
            }
            byte[] data = new byte[sizes[index]];
            file.Position = offsets[index];
            int read = 0;
            while (read < data.Length)
            {
                int n = file.Read(data, read, data.Length - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException("Frame " + index + " is cut off.");
                }
                read += n;
            }
            return data;
        }

        private byte[] Encode(Bitmap frame, bool compress)
        {
            using (Bitmap image = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.CompositingMode = CompositingMode.SourceCopy;
                    g.DrawImage(frame, 0, 0, width, height);
                }

                if (compress)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        image.Save(ms, ImageFormat.Jpeg);
                        return ms.ToArray();
                    }
                }

                int rowBytes = width * 3;
                int stride = (rowBytes + 3) & ~3;
                byte[] data = new byte[stride * height];
                BitmapData bits = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(bits.Scan0 + y * bits.Stride, data, (height - 1 - y) * stride, rowBytes);
                }
                image.UnlockBits(bits);
                return data;
            }
        }
    }
}
