using System;
using System.Security.Cryptography;

namespace DJONBJGKFBMHIINDNKALBOBJFIMEEJJIBJMA
{
    /// <summary>
    /// The two members the first commit lacks. The string table it reads is not shipped, so the
    /// table starts empty and no algorithm is given.
    /// </summary>
    internal partial class JFAPANBDMFNIMDDBPFHCFKOMCCLLGBFGBNMH
    {
        private static byte[] n9mkvQaEO = Array.Empty<byte>();

        private static SymmetricAlgorithm NCAIBBILHJAAALJHJOMAAKEAKOANAFJBFMBM()
        {
            throw new NotSupportedException("The string table is not part of this build.");
        }
    }
}
