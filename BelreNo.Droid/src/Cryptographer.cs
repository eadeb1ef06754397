using Android.Util;
using Java.Security;
using Xamarin.Forms;
using Console = System.Console;
using Encoding = System.Text.Encoding;
using Exception = System.Exception;

[assembly: Dependency(typeof(BelreNo.Droid.Cryptographer))]
namespace BelreNo.Droid
{
    /// <summary>
    /// Lightweight <see cref="ICryptography" /> class which
    /// encrypts and decrypts strings with the identity's secret key.
    /// </summary>
    public class Cryptographer : ICryptography
    {
        /// <summary>
        /// Decrypts the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public string Decrypt(string text)
        {
            try
            {
                var key = App.Identity.SecretKey;
                Javax.Crypto.Cipher c = Javax.Crypto.Cipher.GetInstance("AES/ECB/PKCS5Padding");// Se define el algoritmo a utilizar (AES)
                Javax.Crypto.Spec.SecretKeySpec sk = new Javax.Crypto.Spec.SecretKeySpec(System.Convert.FromBase64String(key), "AES"); //Se determina el tipo de llave(contraseña)
                c.Init(Javax.Crypto.CipherMode.DecryptMode, sk); // Se determina el modo: desencriptar
                text = System.Convert.ToBase64String(c.DoFinal(Base64.Decode(text, Base64Flags.Default)));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }

            return text;
        }

        /// <summary>
        /// Encrypts the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public string Encrypt(string text)
        {
            try
            {
                var key = App.Identity.SecretKey;
                Javax.Crypto.Cipher c = Javax.Crypto.Cipher.GetInstance("AES/ECB/PKCS5Padding"); // Se define el algoritmo a utilizar (AES)
                Javax.Crypto.Spec.SecretKeySpec sk = new Javax.Crypto.Spec.SecretKeySpec(System.Convert.FromBase64String(key), "AES"); //Se determina el tipo de llave(contraseña)
                c.Init(Javax.Crypto.CipherMode.EncryptMode, sk); // Se determina el modo: encriptar
                text = Base64.EncodeToString(c.DoFinal(System.Convert.FromBase64String(text)), Base64Flags.Default);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
            return text;
        }
    }
}
