/*
 * Both methods XOR each character with the fixed value 83, and neither uses the passphrase
 * argument. XOR with the same value undoes itself, so the two methods perform the same transform
 * and Decrypt(Encrypt(s, p), q) returns s for any passphrases.
 */
using System.Linq;
using System.Text;

namespace BelreNo
{
    public class StringEncrypt
    {
        public static string Encrypt(string plainText, string passPhrase)
        {
            var key = 83;

            StringBuilder str = new StringBuilder(plainText);
            StringBuilder encryptedString = new StringBuilder(plainText.Length);

            for (int i = 0; i < plainText.Length; i++)
            {
                var ch = str[i];          
                // For 'A' (65), 65 ^ 83 gives 18, and Decrypt turns 18 ^ 83 back into 65.
                ch = (char)(ch ^ key);          
                encryptedString.Append(ch);
            }

            return encryptedString.ToString();
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            var key = 83;
            StringBuilder str = new StringBuilder(cipherText);
            StringBuilder encryptedString = new StringBuilder(cipherText.Length);

            for (int i = 0; i < cipherText.Length; i++)
            {
                var ch = str[i];
                ch = (char)(ch ^ key);
                encryptedString.Append(ch);
            }

            return encryptedString.ToString();
        }       
    }
}
