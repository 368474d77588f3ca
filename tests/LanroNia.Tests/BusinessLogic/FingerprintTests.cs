using System;
using System.Reflection;
using System.Runtime.Serialization;
using BriveTor.ASM.BusinessLogic;
using Xunit;

namespace LanroNia.Tests.BusinessLogic
{
    // An application's fingerprint (Fingerprint.PersistFingerprint) stores for each file one version: word by word
    // the highest of its file and product versions, as strings and as numbers.
    public class FingerprintTests
    {
        [Fact]
        public void StoredFileVersionTakesTheHighestOfEachWord()
        {
            // The constructor is skipped; the test needs only an instance to invoke the private
            // MaxVersion on.
            object fingerprint = FormatterServices.GetUninitializedObject(typeof(Fingerprint));
            MethodInfo max_version = typeof(Fingerprint).GetMethod("MaxVersion", BindingFlags.NonPublic | BindingFlags.Instance);

            // file version 1.0.0.0, product version 0.0.5.0
            object version = max_version.Invoke(fingerprint, new object[] { DBNull.Value, DBNull.Value, 0x0001000000000000L, 0x0000000000050000L });

            // Word by word: 1 against 0, 0 against 0, 0 against 5, 0 against 0, so the stored
            // version is 1.0.5.0.
            Assert.Equal(0x0001000000050000L, version);
        }
    }
}
