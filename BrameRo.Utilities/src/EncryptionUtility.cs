using System;

namespace BrameRo.Utilities
{
    /// <summary>
    /// Layer restrictions arrive encrypted. No decoder is written, so decrypting refuses and a
    /// layer that carries restrictions is never loaded unrestricted.
    /// </summary>
    public static class EncryptionUtility
    {
        public static string Decrypt(string cipherText, string key)
        {
            throw new NotSupportedException("Encrypted layer restrictions cannot be read.");
        }
    }
}
