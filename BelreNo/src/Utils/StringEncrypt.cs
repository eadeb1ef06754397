/*
 * Holds two reversible string transforms: a per-character XOR with a fixed constant, where the
 * same call both encodes and decodes, and a pair of AES helpers that turn a string into ciphertext
 * bytes and back. The AES pair round-trips only when both sides get the same key and IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelreNo.Utils
{
    public class StringEncrypt
    {
        internal class Xor
        {
            /// <summary>
            /// XORs each UTF-16 char with 83, so calling it twice returns the input; for example
            /// 'A' (65) becomes 18, and 18 becomes 65 again. Because 83 fits in seven bits, only
            /// the low bits of each char change. A null input throws when Length is read.
            /// </summary>
            public static string EncryptDecrypt(string plainText)
            {
                const int key = 83;
                var stringBuilder = new StringBuilder(plainText);
                var outStringBuilder = new StringBuilder(plainText.Length);
                for (var i = 0; i < plainText.Length; i++)
                {
                    char @char = stringBuilder[i];
                    @char = (char)(@char ^ key);
                    _ = outStringBuilder.Append(@char);
                }
                return outStringBuilder.ToString();
            }
        }
        internal class Aes
        {
            /// <summary>
            /// An empty string is rejected just like null, so empty text can never be encrypted
            /// here.
            /// </summary>
            private static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
            {
                // Check arguments.
                if (plainText == null || plainText.Length <= 0)
                    throw new ArgumentNullException("plainText");
                if (Key == null || Key.Length == 0)
                    throw new ArgumentNullException("Key");
                if (IV == null || IV.Length == 0)
                    throw new ArgumentNullException("IV");

                byte[] encrypted;

                // Create an Aes object
                // with the specified key and IV.
                using (var aesAlg = System.Security.Cryptography.Aes.Create())
                {
                    // The key must be 16, 24 or 32 bytes and the IV 16 bytes, or these setters
                    // throw; mode and padding stay at the Aes defaults.
                    aesAlg.Key = Key;
                    aesAlg.IV = IV;

                    // Create an encryptor to perform the stream transform.
                    var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    // Create the streams used for encryption.
                    using (var msEncrypt = new MemoryStream())
                    {
                        using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (var swEncrypt = new StreamWriter(csEncrypt))
                                swEncrypt.Write(plainText);
                            // ToArray runs only after disposing the writer has flushed the final
                            // padded block through the CryptoStream; reading earlier would miss
                            // that block.
                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }

                // Return the encrypted bytes from the memory stream.
                return encrypted;
            }

            private static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
            {
                if (cipherText == null || cipherText.Length == 0)
                    throw new ArgumentNullException("cipherText");
                if (Key == null || Key.Length == 0)
                    throw new ArgumentNullException("Key");
                if (IV == null || IV.Length == 0)
                    throw new ArgumentNullException("IV");

                string plaintext = null;

                using (var aesAlg = System.Security.Cryptography.Aes.Create())
                {
                    aesAlg.Key = Key;
                    aesAlg.IV = IV;

                    var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    using (var msDecrypt = new MemoryStream(cipherText))
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    using (var srDecrypt = new StreamReader(csDecrypt))
                        plaintext = srDecrypt.ReadToEnd();
                }

                return plaintext;
            }
        }
    }
}
