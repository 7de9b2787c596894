/*
 * Converts strings to and from Base64 text with AES-256 in CBC mode and PKCS7 padding. Both
 * methods build the same cipher from the two static strings, so text made by Encrypt is read back
 * by Decrypt. Each call creates its own RijndaelManaged instance, and nothing else is shared
 * between calls.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

namespace Achievements
{ 
    public class AesCrypto
    {
        private static readonly string SecretKey = "REPLACE_WITH_32_CHAR_SECRET_KEY_";
        private static readonly string InitVector = "REPLACE_16B_IV__";

        public static string Decrypt(string cipherText)
        {
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;

            // With a 256-bit key and 128-bit block, the UTF-8 bytes of SecretKey must be exactly
            // 32 and those of InitVector exactly 16, or setting Key or IV throws.
            rijndael.KeySize = 256;
            rijndael.BlockSize = 128;

            // Input that is not valid Base64 throws a FormatException here, before any decryption.
            byte[] cipherBytes = System.Convert.FromBase64String(cipherText);

            rijndael.Key = Encoding.UTF8.GetBytes(SecretKey);
            rijndael.IV = Encoding.UTF8.GetBytes(InitVector);


            ICryptoTransform decryptorPass = rijndael.CreateDecryptor();
            // A wrong key or altered ciphertext usually fails the padding check and throws a
            // CryptographicException instead of returning text.
            byte[] decryptedPass = decryptorPass.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);

            return Encoding.UTF8.GetString(decryptedPass);
        }


        public static string Encrypt(string plainText)
        {
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;

            rijndael.KeySize = 256;
            rijndael.BlockSize = 128;

            rijndael.Key = Encoding.UTF8.GetBytes(SecretKey);
            // Because the IV is fixed, the same plaintext always encrypts to the same Base64
            // string.
            rijndael.IV = Encoding.UTF8.GetBytes(InitVector);

            ICryptoTransform encryptor = rijndael.CreateEncryptor();



            byte[] sourceBytes = Encoding.UTF8.GetBytes(plainText);

            return System.Convert.ToBase64String(encryptor.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length));
        }

    }

}
