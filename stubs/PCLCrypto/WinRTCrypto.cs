// Stand-in for PCLCrypto's WinRTCrypto (random bytes and AES-CBC with PKCS7 padding), with the calls the app makes,
// done with System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    public enum SymmetricAlgorithm
    {
        AesCbcPkcs7
    }

    public static class WinRTCrypto
    {
        public static class CryptographicBuffer
        {
            /// <summary>
            /// length bytes from the system's cryptographic random number generator.
            /// </summary>
            public static byte[] GenerateRandom(int length)
            {
                return RandomNumberGenerator.GetBytes(length);
            }
        }

        public static class SymmetricKeyAlgorithmProvider
        {
            public static SymmetricKeyAlgorithm OpenAlgorithm(SymmetricAlgorithm algorithm)
            {
                if (algorithm != SymmetricAlgorithm.AesCbcPkcs7)
                {
                    throw new NotSupportedException("Only AesCbcPkcs7 is supported: " + algorithm);
                }

                return new SymmetricKeyAlgorithm();
            }
        }

        /// <summary>
        /// AES in CBC mode with PKCS7 padding. When iv is null the IV is 16 zero bytes, so the same call
        /// with a null IV decrypts what it encrypted (the app keeps no IV beside its ciphertext).
        /// </summary>
        public static class CryptographicEngine
        {
            public static byte[] Encrypt(CryptographicKey key, byte[] data, byte[] iv = null)
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = key.KeyMaterial;
                    return aes.EncryptCbc(data, iv ?? new byte[aes.BlockSize / 8], PaddingMode.PKCS7);
                }
            }

            public static byte[] Decrypt(CryptographicKey key, byte[] data, byte[] iv = null)
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = key.KeyMaterial;
                    return aes.DecryptCbc(data, iv ?? new byte[aes.BlockSize / 8], PaddingMode.PKCS7);
                }
            }
        }
    }

    /// <summary>
    /// What OpenAlgorithm returns: makes AES keys.
    /// </summary>
    public sealed class SymmetricKeyAlgorithm
    {
        internal SymmetricKeyAlgorithm()
        {
        }

        /// <summary>
        /// An AES key of keyMaterial, which must be 16, 24 or 32 bytes long.
        /// </summary>
        public CryptographicKey CreateSymmetricKey(byte[] keyMaterial)
        {
            return new CryptographicKey((byte[])keyMaterial.Clone());
        }
    }

    /// <summary>
    /// A key made by CreateSymmetricKey, for CryptographicEngine.
    /// </summary>
    public sealed class CryptographicKey
    {
        internal CryptographicKey(byte[] keyMaterial)
        {
            KeyMaterial = keyMaterial;
        }

        internal byte[] KeyMaterial { get; }
    }
}
