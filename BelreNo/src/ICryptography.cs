/*
 * Encrypts and decrypts text with the platform's key, resolved through DependencyService as
 * App.Cryptography.
 */
namespace BelreNo
{
    public interface ICryptography
    {
        string Encrypt(string text);
        string Decrypt(string text);
    }
}
