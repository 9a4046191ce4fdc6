/*
 * Tests StringEncryptor built from options that hold a list of EncryptionKey entries. It covers
 * round trips over two keys and non-repeating output. It also covers a key id listed twice, and
 * the errors raised for an unloaded key id or an empty key list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlerio.Core.Encryption;
using Xunit;

namespace Renlerio.Core.Tests.Encryption
{
    public class StringEncryptorTests
    {
        private static StringEncryptor Create(params EncryptionKey[] keys)
        {
            return new StringEncryptor(Microsoft.Extensions.Options.Options.Create(new StringEncryptorOptions { EncryptionKeys = new List<EncryptionKey>(keys) }));
        }

        [Fact]
        public void EncryptsAndDecryptsOverSeveralKeys()
        {
            // This encryptor serves only to call GenerateKey for the two keys below.
            var generator = Create(new EncryptionKey { Id = Guid.NewGuid(), Value = Convert.ToBase64String(new byte[32]) });
            var first = new EncryptionKey { Id = Guid.NewGuid(), Value = generator.GenerateKey() };
            var second = new EncryptionKey { Id = Guid.NewGuid(), Value = generator.GenerateKey() };
            var encryptor = Create(first, second);

            for (var i = 0; i < 20; i++)
            {
                var secret = $"secret ü {i}";
                Assert.Equal(secret, encryptor.Decrypt(encryptor.Encrypt(secret)));
            }
            // The test requires that encrypting the same text twice gives different results.
            Assert.NotEqual(encryptor.Encrypt("same"), encryptor.Encrypt("same"));
            // A generated key decodes from Base64 to 32 bytes.
            Assert.Equal(32, Convert.FromBase64String(first.Value).Length);
        }

        [Fact]
        public void AKeyIdListedTwiceLeavesTheLastKeysInUse()
        {
            var first = new EncryptionKey { Id = Guid.NewGuid(), Value = Convert.ToBase64String(new byte[32]) };
            var second = new EncryptionKey { Id = Guid.NewGuid(), Value = Convert.ToBase64String(new byte[32]) };
            // first is listed twice, and second follows it.
            var encryptor = Create(first, first, second);
            var secondOnly = Create(second);

            // An encryptor that loads only second can decrypt only output tied to second's id, as
            // MissingKeysThrow shows for an unloaded id; this counts such results over 100
            // encryptions.
            var bySecond = Enumerable.Range(0, 100).Select(_ => encryptor.Encrypt("secret")).Count(e => Record.Exception(() => secondOnly.Decrypt(e)) == null);

            // A count strictly between 0 and 100 shows that encryption picks among more than one
            // loaded key and that second is one of them.
            Assert.InRange(bySecond, 1, 99);
        }

        [Fact]
        public void MissingKeysThrow()
        {
            var key = new EncryptionKey { Id = Guid.NewGuid(), Value = Convert.ToBase64String(new byte[32]) };
            var encrypted = Create(key).Encrypt("secret");
            var other = Create(new EncryptionKey { Id = Guid.NewGuid(), Value = Convert.ToBase64String(new byte[32]) });

            // Decrypting without the key id loaded throws a plain Exception whose message names
            // that id.
            var notLoaded = Assert.Throws<Exception>(() => other.Decrypt(encrypted));
            Assert.Equal(string.Format(CoreStrings.EncryptionKeyNotLoaded, key.Id), notLoaded.Message);

            var noKeys = Assert.Throws<ArgumentException>(() => Create());
            // StartsWith is used because ArgumentException appends the parameter name to its
            // message.
            Assert.StartsWith(CoreStrings.EncryptionKeysAreRequired, noKeys.Message);
        }
    }
}
