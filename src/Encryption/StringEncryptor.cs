/*
 * Encrypts strings with AES under one of several configured keys and decrypts them back. The
 * constructor decodes each base64 key into a lookup by key id; Encrypt picks a key at random,
 * encrypts with a fresh IV and returns base64 of the IV, the key's Guid and the ciphertext, in
 * that order. Decrypt splits that layout, finds the key by its Guid and decrypts, so text written
 * under any loaded key can be read. GenerateKey makes a new random key in the base64 form the
 * options expect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Extensions.Options;

namespace Renlerio.Core.Encryption
{
    public class StringEncryptor : IStringEncryptor
    {
        /// <summary>
        /// The AES block size, so GenerateIV gives 16 bytes; it is also the IV slot at the start of
        /// every payload.
        /// </summary>
        private const int IvByteLength = 16;
        /// <summary>
        /// Length of Guid.ToByteArray; the key id slot follows directly after the IV.
        /// </summary>
        private const int KeyIdByteLength = 16;

        private Dictionary<Guid, byte[]> _keyLookup;
        private List<Guid> _keyIds;

        /// <summary>
        /// A single instance shared by every StringEncryptor.
        /// </summary>
        private static readonly Random Random = new Random();

        public StringEncryptor(IOptions<StringEncryptorOptions> options)
        {
            BuildKeyLookup(options);
        }

        private Guid SelectKeyId()
        {
            // Next's upper bound is exclusive, so index runs from 0 to Count - 1 and each list
            // entry has an equal chance.
            int index = Random.Next(0, _keyIds.Count);
            return _keyIds[index];
        }

        public string Encrypt(string value)
        {
            var keyId = SelectKeyId();
            var keyBytes = _keyLookup[keyId];

            using (Aes aesKey = new AesManaged())
            {
                // Setting Key throws when the decoded key is not 16, 24 or 32 bytes long.
                aesKey.Key = keyBytes;
                aesKey.GenerateIV();
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    byte[] iv = aesKey.IV;
                    using (ICryptoTransform cryptoTransform = aesKey.CreateEncryptor(keyBytes, iv))
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                        {
                            using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                            {
                                streamWriter.Write(value);
                            }
                        }
                    }

                    // The buffer is read only here, after the CryptoStream has been disposed and
                    // its final padded block written; ToArray still works on the closed
                    // MemoryStream.
                    var keyIdBytes = keyId.ToByteArray();
                    var content = memoryStream.ToArray();
                    // For "hello", five UTF-8 bytes pad to one 16-byte block, so the payload is 16
                    // + 16 + 16 = 48 bytes, or 64 base64 characters.
                    var payload = new byte[IvByteLength + content.Length + KeyIdByteLength];

                    Buffer.BlockCopy(iv, 0, payload, 0, iv.Length);
                    Buffer.BlockCopy(keyIdBytes, 0, payload, iv.Length, keyIdBytes.Length);
                    Buffer.BlockCopy(content, 0, payload, iv.Length + keyIdBytes.Length, content.Length);

                    return Convert.ToBase64String(payload);
                }
            }
        }

        public string Decrypt(string value)
        {
            var payload = Convert.FromBase64String(value);

            // A payload under 32 bytes gives a negative length, and creating the content array
            // then throws.
            var contentLength = payload.Length - IvByteLength - KeyIdByteLength;

            var iv = new byte[IvByteLength];
            var keyIdBytes = new byte[KeyIdByteLength];
            var content = new byte[contentLength];

            Buffer.BlockCopy(payload, 0, iv, 0, IvByteLength);
            Buffer.BlockCopy(payload, IvByteLength, keyIdBytes, 0, KeyIdByteLength);
            Buffer.BlockCopy(payload, IvByteLength + KeyIdByteLength, content, 0, contentLength);

            var keyId = new Guid(keyIdBytes);
            // A key id that is not among the loaded keys fails here with the id in the message.
            if (!_keyLookup.TryGetValue(keyId, out byte[] keyBytes))
            {
                throw new Exception(string.Format(CoreStrings.EncryptionKeyNotLoaded, keyId));
            }

            using (Aes aesKey = new AesManaged())
            {
                aesKey.Key = keyBytes;
                aesKey.IV = iv;

                using (MemoryStream memoryStream = new MemoryStream(content))
                {
                    using (ICryptoTransform cryptoTransform = aesKey.CreateDecryptor(keyBytes, iv))
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                        {
                            using (StreamReader reader = new StreamReader(cryptoStream))
                            {
                                return reader.ReadToEnd();
                            }
                        }
                    }
                }
            }
        }

        public string GenerateKey()
        {
            using (Aes aesKey = new AesManaged())
            {
                // AesManaged's default key size is 256 bits, so the key is 32 bytes, or 44 base64
                // characters.
                aesKey.GenerateKey();

                // Return the base64 encoded version of the encryption key so that it's easier to pass around
                return Convert.ToBase64String(aesKey.Key);
            }
        }

        private void BuildKeyLookup(IOptions<StringEncryptorOptions> options)
        {
            var keys = options.Value.EncryptionKeys;
            // Runs from the constructor, so a StringEncryptor is never created without at least
            // one key.
            if (keys == null || keys.Count == 0)
            {
                throw new ArgumentException(CoreStrings.EncryptionKeysAreRequired, nameof(options));
            }

            _keyLookup = new Dictionary<Guid, byte[]>();
            _keyIds = new List<Guid>();

            foreach (var key in keys)
            {
                // A repeated Id is listed twice and so picked more often, while its later Value
                // replaces the earlier one in the lookup.
                _keyIds.Add(key.Id);
                _keyLookup[key.Id] = Convert.FromBase64String(key.Value);
            }
        }
    }
}
