/*
 * Derives an AES key from a password and salt, then uses it to encrypt a UTF-8 string to bytes or
 * to decrypt bytes back to a string. Both directions derive the key with the same 32-byte length
 * and 1000 iterations. Data therefore only decrypts with the same password and salt used to
 * encrypt it. CreateSalt supplies random salt bytes for that pairing.
 */
using PCLCrypto;

namespace AlteDor
{   
    public static class CCrypto
    {
        public static byte[] CreateSalt(int lengthInBytes)
        {
            // Generate a cryptographically random series of bytes.
            return WinRTCrypto.CryptographicBuffer.GenerateRandom(lengthInBytes);
        }

        public static byte[] CreateDerivedKey(string password, byte[] salt, int keyLengthInBytes = 32, int iterations = 1000)
        {
            // The same password, salt, iteration count and length always yield the same key bytes,
            // which is what lets DecryptAes rebuild the key EncryptAes used.
            return NetFxCrypto.DeriveBytes.GetBytes(password, salt, iterations, keyLengthInBytes);
        }

        public static byte[] EncryptAes(string data, string password, byte[] salt)
        {
            byte[] key = CreateDerivedKey(password, salt, 32, 1000);

            var dataSecurityAlgorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var cryptoKey = dataSecurityAlgorithm.CreateSymmetricKey(key);
            // The IV argument is null here and in DecryptAes, so both sides pass the same value.
            return WinRTCrypto.CryptographicEngine.Encrypt(cryptoKey, System.Text.UTF8Encoding.UTF8.GetBytes(data), null);
        }

        public static string DecryptAes(byte[] data, string password, byte[] salt)
        {
            byte[] key = CreateDerivedKey(password, salt, 32, 1000);
            var dataSecurityAlgorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var cryptoKey = dataSecurityAlgorithm.CreateSymmetricKey(key);
            byte[] clearText = WinRTCrypto.CryptographicEngine.Decrypt(cryptoKey, data, null);
            return System.Text.UTF8Encoding.UTF8.GetString(clearText, 0, clearText.Length);
        }

    }
}
