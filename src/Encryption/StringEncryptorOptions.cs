/*
 * Starts empty; StringEncryptor's constructor throws unless keys are added.
 */
using System.Collections.Generic;

namespace Renlerio.Core.Encryption
{
    public class StringEncryptorOptions
    {
        public List<EncryptionKey> EncryptionKeys { get; set; } = new List<EncryptionKey>();
    }
}
