using System;

namespace BrameRo.RadarDecoding
{
    public struct ShortSingle
    {
        byte low;
        byte hig;

        public static ShortSingle FromBytes(byte hig, byte low)
        {
            return new ShortSingle() { hig = hig, low = low };
        }

        public static implicit operator float(ShortSingle single)
        {
            float signo = ((((single.hig & 0x80) >> 7) != 0) ? (-1) : (1));
            int exp = ((single.hig & 0x7f) >> 2);
            int fract = ((single.hig & 0x3) << 8) | single.low;
            return
            exp == 0 ? (signo * 2 * ((0) + ((float)fract) / 1024)) :
            (signo * (float)Math.Pow(2, exp - 16) * (1 + ((float)fract) / (1024)));
        }
    }
}
