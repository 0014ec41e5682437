/*
 * Decodes a Base64 string, decrypts it with the RSA key loaded from an XML key string using PKCS#1
 * v1.5 padding, and returns the plaintext read as UTF-8.
 */
using System;
using System.Security.Cryptography;
using System.Text;


namespace ObriRio.UserRightsHandler
{
    class Cryptography
    {
        public static RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

        private static string publicPrivatekeyXml = "YOUR_RSA_KEY_XML_PLACEHOLDER";

        public static string DecryptData(string data2Decrypt)
        {
            byte[] memDataGram = Convert.FromBase64String(data2Decrypt);
            rsa.FromXmlString(publicPrivatekeyXml);
            byte[] plainTextBytes = rsa.Decrypt(memDataGram, false);
            return Encoding.UTF8.GetString(plainTextBytes);
        }
    }
}
