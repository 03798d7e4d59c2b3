using System;
using System.Security.Cryptography;

namespace track.resources
{
    /// <summary>
    /// The table cache and the algorithm factory. The string table resource is not shipped, so
    /// the table starts empty and no algorithm is given.
    /// </summary>
    internal partial class EncryptedStringTable
    {
        private static byte[] table = Array.Empty<byte>();

        private static SymmetricAlgorithm CreateAlgorithm()
        {
            throw new NotSupportedException("The string table is not part of this build.");
        }
    }
}
