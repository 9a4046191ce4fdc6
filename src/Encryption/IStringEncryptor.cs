using System.Security.Cryptography;

namespace Renlerio.Core.Encryption
{
    /// <summary>
    /// Two-way string encryption. Decrypt is expected to reverse Encrypt.
    /// </summary>
    public interface IStringEncryptor
    {
        /// <summary>
        /// Encrypts the given data.
        /// </summary>
        /// <param name="value">The unencrypted string data.</param>
        /// <returns>The encrypted string.</returns>
        string Encrypt(string value);
        
        /// <summary>
        /// Decrypts the given data.
        /// </summary>
        /// <param name="value">The encrypted string data.</param>
        /// <returns>The decrypted string.</returns>
        string Decrypt(string value);
        /// <summary>
        /// Returns a newly generated key as a string.
        /// </summary>
        string GenerateKey();
    }
}
