/*
 * Serializable holder of four public byte arrays: hash, data and two keys.
 */
using System;

namespace ASM_LicenseServerInterfaces
{
    [Serializable()]
    public class ExportedLicense
    {
        public byte[] hash;
        public byte[] data;
        public byte[] key1;
        public byte[] key2;
    }
}
