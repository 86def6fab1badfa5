using System;

namespace BrameRo.RadarDecoding
{
    public struct ShortSingle
    {
        byte low;
        byte high;

        public static ShortSingle FromBytes(byte high, byte low)
        {
            return new ShortSingle() { high = high, low = low };
        }

        /// <summary>
        /// Sign bit, 5 exponent bits with bias 16, and 10 fraction bits. Example: high 0x40, low 0
        /// gives exponent 16 and fraction 0, which is 1.0. Exponent 0 is scaled as 2·fract/1024.
        /// </summary>
        public static implicit operator float(ShortSingle single)
        {
            float sign = ((((single.high & 0x80) >> 7) != 0) ? (-1) : (1));
            int exp = ((single.high & 0x7f) >> 2);
            int fract = ((single.high & 0x3) << 8) | single.low;
            return
            exp == 0 ? (sign * 2 * ((0) + ((float)fract) / 1024)) :
            (sign * (float)Math.Pow(2, exp - 16) * (1 + ((float)fract) / (1024)));
        }
    }
}
