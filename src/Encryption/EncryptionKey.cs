/*
 * Pairs a key's Guid with the key itself as base64 text.
 */
using System;

namespace Renlerio.Core.Encryption
{
    public class EncryptionKey
    {
        public Guid Id { get; set; }

        public string Value { get; set; }
    }
}
