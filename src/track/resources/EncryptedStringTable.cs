using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace track.resources
{
    internal partial class EncryptedStringTable
    {
        private const string ResourceName = "f47fad62-c24d-42bf-8f2d-4ff2f8a5f164";

        private static readonly byte[] KeyPlaceholder = new byte[32];

        private static readonly byte[] IvPlaceholder = new byte[16];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetString(int offset)
        {
            // The table is built only while the cache is empty; later calls reuse it and only read
            // one entry.
            if (table.Length == 0)
            {
                Type ownerType = typeof(EncryptedStringTable);
                BinaryReader reader = new BinaryReader(ownerType.Assembly.GetManifestResourceStream(ResourceName));
                reader.BaseStream.Position = 0L;
                byte[] data = reader.ReadBytes((int)reader.BaseStream.Length);

                // Cloned so the static arrays are never modified.
                byte[] key = (byte[])KeyPlaceholder.Clone();
                byte[] iv = (byte[])IvPlaceholder.Clone();

                byte[] token = ownerType.Assembly.GetName().GetPublicKeyToken();
                // Only the first 8 token bytes are used, placed at the odd IV positions; an
                // unsigned assembly leaves the IV unchanged.
                if (token != null && token.Length > 0)
                {
                    iv[1] = token[0];
                    iv[3] = token[1];
                    iv[5] = token[2];
                    iv[7] = token[3];
                    iv[9] = token[4];
                    iv[11] = token[5];
                    iv[13] = token[6];
                    iv[15] = token[7];
                }

                // Runs over the IV length, so only key bytes 0 to 15 are mixed and 16 to 31 stay
                // as they are.
                for (int i = 0; i < iv.Length; i++)
                {
                    key[i] = (byte)(key[i] ^ iv[i]);
                }

                if (offset == -1)
                {
                    SymmetricAlgorithm algorithm = CreateAlgorithm();
                    algorithm.Mode = CipherMode.CBC;
                    ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv);
                    MemoryStream output = new MemoryStream();
                    CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
                    cryptoStream.Write(data, 0, data.Length);
                    // Processes the final block before the output is read.
                    cryptoStream.FlushFinalBlock();
                    table = output.ToArray();
                    output.Close();
                    cryptoStream.Close();
                    reader.Close();
                    data = table;
                }

                // A length of 10 gives two full words plus one 2-byte partial word.
                int remainder = data.Length % 4;
                int blockCount = data.Length / 4;
                byte[] result = new byte[data.Length];
                int keyWordCount = key.Length / 4;
                uint state = 0u;

                if (remainder > 0)
                {
                    blockCount++;
                }

                for (int block = 0; block < blockCount; block++)
                {
                    // Key words cycle: a 32-byte key gives 8 words, so block 9 uses word 1.
                    int keyIndex = block % keyWordCount;
                    int position = block * 4;
                    uint keyPosition = (uint)(keyIndex * 4);
                    uint keyWord = (uint)key[keyPosition + 3u] << 24 | (uint)key[keyPosition + 2u] << 16 | (uint)key[keyPosition + 1u] << 8 | key[keyPosition];
                    bool partialBlock = block == blockCount - 1 && remainder > 0;
                    uint word = 0u;

                    // State carries over between blocks, so blocks must be processed in order from
                    // the first.
                    state += keyWord;

                    if (partialBlock)
                    {
                        for (int i = 0; i < remainder; i++)
                        {
                            if (i > 0)
                            {
                                word <<= 8;
                            }

                            // Trailing bytes are read from the end backwards, giving the same
                            // little-endian order as full words: with 3 left, data[len-3] lands in
                            // the low byte.
                            word |= data[data.Length - (1 + i)];
                        }
                    }
                    else
                    {
                        uint dataPosition = (uint)position;
                        word = (uint)data[dataPosition + 3u] << 24 | (uint)data[dataPosition + 2u] << 16 | (uint)data[dataPosition + 1u] << 8 | data[dataPosition];
                    }

                    uint seed = state;
                    uint mixed = state;
                    uint sr = 1783665425u;
                    uint pc = sr ^ 915829646u ^ 18644825u;
                    uint os = 1098132017u ^ sr + 761600102u;
                    ulong modulus = 1485649124ul;
                    uint sc = 1911147984u;
                    sc = (uint)(sc * sc % modulus);
                    os = 896426u * (os & 4095u) - (os >> 12);
                    pc = 140336u * (pc & 4095u) - (pc >> 12);
                    pc = 34592u * pc + os;
                    uint sw = 1436967242u;
                    uint divisor = (uint)((double)pc / (double)sw + sw);
                    if (divisor == 0u)
                    {
                        // Zero wraps to uint.MaxValue, so the division below never divides by
                        // zero.
                        divisor--;
                    }

                    sw = (uint)((uint)(9971d - pc) / divisor + 9971ul);
                    mixed ^= mixed >> 4;
                    mixed += sc;
                    mixed ^= mixed << 5;
                    mixed += sr;
                    mixed ^= mixed >> 15;
                    mixed += sw;
                    // Every value here except state is the same on every block, so each block's
                    // keystream depends only on the running state.
                    mixed = ((pc << 9) + pc ^ sc) - mixed;
                    state = seed + (uint)(double)mixed;

                    // XOR with the keystream, so the same steps both encode and decode.
                    uint output32 = state ^ word;

                    if (partialBlock)
                    {
                        uint mask = 255u;
                        int shift = 0;
                        for (int i = 0; i < remainder; i++)
                        {
                            if (i > 0)
                            {
                                mask <<= 8;
                                shift += 8;
                            }

                            result[position + i] = (byte)((output32 & mask) >> shift);
                        }
                    }
                    else
                    {
                        result[position] = (byte)(output32 & 255u);
                        result[position + 1] = (byte)((output32 & 65280u) >> 8);
                        result[position + 2] = (byte)((output32 & 16711680u) >> 16);
                        result[position + 3] = (byte)((output32 & 4278190080u) >> 24);
                    }
                }

                table = result;
            }

            // Each entry is a 4-byte length in bytes, then that many bytes of UTF-16 text; a bad
            // offset throws here, outside the fallback.
            int length = BitConverter.ToInt32(table, offset);
            try
            {
                byte[] bytes = new byte[length];
                Array.Copy(table, offset + 4, bytes, 0, length);
                return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
            }
            catch
            {
                return "";
            }
        }
    }
}
