// Stand-in for the BrameRo.AviEncoder AVI library (a wrapper over the Windows AVI functions):
// reads and writes RIFF AVI files in managed code, with uncompressed (DIB) or JPEG (MJPG) frames.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace BrameRo.AviEncoder
{
    /// <summary>
    /// An AVI file with one video stream. An opened file is read frame by frame as frames are
    /// asked for; a new file, or frames added to an opened one, are written out by Close.
    /// </summary>
    public class AviManager
    {
        private const int Mjpg = 0x47504A4D;

        private string fileName;
        private FileStream file;
        private VideoStream stream;

        // Header values gathered while the chunks are read.
        private int streamCount;
        private int videoIndex = -1;
        private bool inVideoList;
        private uint scale;
        private uint rate;
        private int width;
        private int height;
        private int bitCount;
        private int compression;
        private List<long> offsets = new List<long>();
        private List<int> sizes = new List<int>();

        /// <summary>
        /// open = true reads the existing file (frames may then be added to its stream); open =
        /// false starts a new file, which gets its stream from AddVideoStream.
        /// </summary>
        public AviManager(string fileName, bool open)
        {
            this.fileName = fileName;
            if (!open)
            {
                return;
            }

            file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                stream = Read();
            }
            catch
            {
                file.Close();
                throw;
            }
        }

        public VideoStream GetVideoStream()
        {
            if (stream == null)
            {
                throw new InvalidOperationException("The file has no video stream.");
            }
            return stream;
        }

        /// <summary>
        /// Starts the video stream of a new file with its first frame; the frame gives the size.
        /// </summary>
        public VideoStream AddVideoStream(bool compress, double frameRate, Bitmap firstFrame)
        {
            if (stream != null)
            {
                throw new InvalidOperationException("The file already has a video stream.");
            }
            stream = new VideoStream(null, compress, firstFrame.Width, firstFrame.Height, 24, frameRate);
            stream.AddFrame(firstFrame);
            return stream;
        }

        /// <summary>
        /// Writes the file if frames were added, then releases it. An opened file is rewritten in
        /// place, so that a watcher of the file sees a change rather than a new file.
        /// </summary>
        public void Close()
        {
            if (stream != null && stream.Changed)
            {
                if (file == null)
                {
                    Write(fileName, stream, stream.Compressed);
                }
                else
                {
                    string temp = Path.GetTempFileName();
                    Write(temp, stream, stream.Compressed);
                    file.Close();
                    using (FileStream source = File.OpenRead(temp))
                    using (FileStream target = new FileStream(fileName, FileMode.Create))
                    {
                        source.CopyTo(target);
                    }
                    File.Delete(temp);
                }
                stream.Changed = false;
            }
            if (file != null)
            {
                file.Close();
                file = null;
            }
        }

        #region Reading

        private VideoStream Read()
        {
            BinaryReader r = new BinaryReader(file);
            if (file.Length < 12 || FourCC(r) != "RIFF" || r.ReadUInt32() < 4 || FourCC(r) != "AVI ")
            {
                throw new InvalidDataException("\"" + Path.GetFileName(fileName) + "\" is not an AVI file.");
            }
            file.Position = 4;
            ReadChunks(r, 12, Math.Min(file.Length, 8 + (long)r.ReadUInt32()));

            if (videoIndex < 0 || width <= 0 || height == 0)
            {
                throw new InvalidDataException("\"" + Path.GetFileName(fileName) + "\" has no video stream.");
            }
            if (compression != Mjpg && (compression != 0 || (bitCount != 24 && bitCount != 32)))
            {
                throw new NotSupportedException("Only uncompressed 24 or 32 bit frames and MJPG frames can be read.");
            }

            VideoStream result = new VideoStream(file, compression == Mjpg, width, height, bitCount,
                scale == 0 || rate == 0 ? 10.0 : (double)rate / scale);
            for (int i = 0; i < offsets.Count; i++)
            {
                result.AddStored(offsets[i], sizes[i]);
            }
            return result;
        }

        /// <summary>
        /// Reads the chunks between pos and end, going into lists (hdrl, strl, movi, rec ). The first
        /// 'vids' stream is the video stream; its frame chunks are "NNdb" or "NNdc" with its number.
        /// </summary>
        private void ReadChunks(BinaryReader r, long pos, long end)
        {
            while (pos + 8 <= end)
            {
                file.Position = pos;
                string id = FourCC(r);
                long size = r.ReadUInt32();
                long data = pos + 8;

                if (id == "LIST" && size >= 4)
                {
                    if (FourCC(r) == "strl")
                    {
                        streamCount++;
                        inVideoList = false;
                    }
                    ReadChunks(r, data + 4, Math.Min(data + size, end));
                }
                else if (id == "strh" && videoIndex < 0 && FourCC(r) == "vids")
                {
                    videoIndex = streamCount - 1;
                    inVideoList = true;
                    file.Position = data + 20;
                    scale = r.ReadUInt32();
                    rate = r.ReadUInt32();
                }
                else if (id == "strf" && inVideoList)
                {
                    inVideoList = false;
                    r.ReadInt32();
                    width = r.ReadInt32();
                    height = r.ReadInt32();
                    r.ReadInt16();
                    bitCount = r.ReadInt16();
                    compression = r.ReadInt32();
                }
                else if (videoIndex >= 0 && size > 0 && id.StartsWith(videoIndex.ToString("00"))
                    && (id.EndsWith("db") || id.EndsWith("dc")))
                {
                    offsets.Add(data);
                    sizes.Add((int)Math.Min(size, end - data));
                }
                pos = data + size + (size & 1);
            }
        }

        private static string FourCC(BinaryReader r)
        {
            return Encoding.ASCII.GetString(r.ReadBytes(4));
        }

        #endregion

        #region Writing

        /// <summary>
        /// Writes the frames of a stream as a new AVI file: header list, 'movi' list of frame chunks,
        /// and the 'idx1' index. Frames are converted when the target coding differs.
        /// </summary>
        internal static void Write(string path, VideoStream source, bool compress)
        {
            int count = source.CountFrames;
            int w = source.Width;
            int h = source.Height;
            int rate = (int)Math.Round(source.FrameRate * 1000);
            string frameId = compress ? "00dc" : "00db";
            int[] frameSizes = new int[count];
            int maxSize = 0;

            using (FileStream f = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                BinaryWriter bw = new BinaryWriter(f);
                Tag(bw, "RIFF");
                bw.Write(0);
                Tag(bw, "AVI ");

                Tag(bw, "LIST");
                bw.Write(4 + 64 + 12 + 64 + 48);
                Tag(bw, "hdrl");
                Tag(bw, "avih");
                bw.Write(56);
                bw.Write((int)Math.Round(1000000 / source.FrameRate));
                bw.Write(0);
                bw.Write(0);
                bw.Write(0x10);                      // AVIF_HASINDEX
                bw.Write(count);
                bw.Write(0);
                bw.Write(1);
                long bufferPos1 = f.Position;
                bw.Write(0);
                bw.Write(w);
                bw.Write(h);
                bw.Write(new byte[16]);

                Tag(bw, "LIST");
                bw.Write(4 + 64 + 48);
                Tag(bw, "strl");
                Tag(bw, "strh");
                bw.Write(56);
                Tag(bw, "vids");
                Tag(bw, compress ? "MJPG" : "DIB ");
                bw.Write(0);
                bw.Write(0);
                bw.Write(0);
                bw.Write(1000);                      // scale: the rate is in frames per 1000 s
                bw.Write(rate);
                bw.Write(0);
                bw.Write(count);
                long bufferPos2 = f.Position;
                bw.Write(0);
                bw.Write(-1);
                bw.Write(0);
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)w);
                bw.Write((short)h);

                Tag(bw, "strf");
                bw.Write(40);
                bw.Write(40);
                bw.Write(w);
                bw.Write(h);
                bw.Write((short)1);
                bw.Write((short)24);
                bw.Write(compress ? Mjpg : 0);
                bw.Write(VideoStream.DibSize(w, h));
                bw.Write(new byte[16]);

                long moviPos = f.Position;
                Tag(bw, "LIST");
                bw.Write(0);
                Tag(bw, "movi");
                for (int i = 0; i < count; i++)
                {
                    byte[] frame = source.GetFrameData(i, compress);
                    frameSizes[i] = frame.Length;
                    maxSize = Math.Max(maxSize, frame.Length);
                    Tag(bw, frameId);
                    bw.Write(frame.Length);
                    bw.Write(frame);
                    if ((frame.Length & 1) != 0)
                    {
                        bw.Write((byte)0);
                    }
                }
                long moviEnd = f.Position;

                // Index offsets count from the 'movi' tag; every frame is a key frame.
                Tag(bw, "idx1");
                bw.Write(16 * count);
                long offset = 4;
                for (int i = 0; i < count; i++)
                {
                    Tag(bw, frameId);
                    bw.Write(0x10);
                    bw.Write((int)offset);
                    bw.Write(frameSizes[i]);
                    offset += 8 + frameSizes[i] + (frameSizes[i] & 1);
                }

                Patch(bw, 4, (int)(f.Length - 8));
                Patch(bw, moviPos + 4, (int)(moviEnd - moviPos - 8));
                Patch(bw, bufferPos1, maxSize);
                Patch(bw, bufferPos2, maxSize);
            }
        }

        private static void Tag(BinaryWriter bw, string fourCC)
        {
            bw.Write(Encoding.ASCII.GetBytes(fourCC));
        }

        private static void Patch(BinaryWriter bw, long pos, int value)
        {
            bw.BaseStream.Position = pos;
            bw.Write(value);
        }

        #endregion
    }
}
