/*
 * Turns a string into a URL-safe token and back using Rijndael in CBC mode. Both methods derive a
 * 32-byte key from the passphrase with PasswordDeriveBytes and no salt, and they use the same
 * static IV. Because of this, Decrypt only recovers text that Encrypt produced with the same
 * passphrase. Encrypt writes UTF-8 bytes through a CryptoStream into memory and encodes them with
 * HttpServerUtility.UrlTokenEncode. Decrypt reverses that encoding and reads the bytes back
 * through a decrypting CryptoStream.
 */
using System.IO;
using System.Security.Cryptography;
using System.Web;

namespace ObriRioLive.API.Common
{
    public static class EncryptDecrypt
    {
        /// <summary>
        /// The IV must be 16 bytes, which is one block at Rijndael's default 128-bit block size. As
        /// a static field, it is reused for every call of both methods.
        /// </summary>
        private static readonly byte[] initVectorBytes = System.Text.Encoding.ASCII.GetBytes("PLACEHOLDER_IV16");
        /// <summary>
        /// Key size in bits: 256 / 8 = 32 bytes are requested from PasswordDeriveBytes, giving a
        /// 256-bit key.
        /// </summary>
        private const int keysize = 256;

        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null))
            {
                byte[] keyBytes = password.GetBytes(keysize / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // FlushFinalBlock pads and writes the last block. Without it,
                                // ToArray would miss the tail of the ciphertext.
                                cryptoStream.FlushFinalBlock();
                                // UrlTokenEncode gives base64 with URL-safe characters and a
                                // trailing digit for the padding count, so the token can go into a
                                // URL without escaping.
                                return HttpServerUtility.UrlTokenEncode(memoryStream.ToArray());
                            }
                        }
                    }
                }
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] cipherTextBytes = HttpServerUtility.UrlTokenDecode(cipherText);
            // This is the same derivation as in Encrypt. A different passphrase gives a different
            // key, and decryption then fails on the padding check or returns wrong bytes.
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null))
            {
                byte[] keyBytes = password.GetBytes(keysize / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes))
                    {
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // Padding only adds bytes, so the ciphertext length is an upper
                                // bound for the plaintext length and this buffer is always large
                                // enough.
                                byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                                int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                // Only decryptedByteCount bytes are decoded, which drops the
                                // unused tail of the oversized buffer.
                                return System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }
    }
}
