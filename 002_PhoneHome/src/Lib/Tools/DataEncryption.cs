/*
 * Scrambles a byte buffer in place and encodes it as a string through BinaryEncoder, and reverses
 * that for decryption, with SimpleStringBinaryConverter moving between text and bytes. Encryption
 * reverses each half of the buffer, then XORs every byte with a key byte that changes after each
 * one. Decryption does the XOR pass first and the half reversals last. The two sides stay in step
 * because each key update adds both the byte before and the byte after the XOR, and that sum is
 * the same on both sides.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace PhoneHome.Lib.Tools
{
    [ComVisibleAttribute(false)]
    class DataEncryption
    {
        public static string EncryptString(string EncryptString)
        {
            return (EncryptBinary(SimpleStringBinaryConverter.GetBytes(EncryptString)));
        }
        /// <summary>
        /// Works in place on the caller's array before encoding it.
        /// </summary>
        public static string EncryptBinary(byte[] EncryptBuffer)
        {
            int limit = EncryptBuffer.Length;
            int localKey = 17;
            int halfLimit;
            int tmpLimit = limit;
            byte Temporary;

            // The first key byte comes from the length: ten bytes give 89 XOR 10 = 83. Lengths
            // above 255 keep only their low eight bits.
            byte cryptNum = (byte)(89 ^ limit);

            tmpLimit = limit;
            // Half the length, rounded down; with an odd length, the middle byte belongs to
            // neither reversed half.
            tmpLimit -= tmpLimit % 2;
            tmpLimit /= 2;

            //reverse each half
            halfLimit = tmpLimit;
            // Swaps from the middle outwards and stops once the index passes its partner, so each
            // pair swaps once; with half 4 it swaps 3 with 0 and 2 with 1.
            for (int index = halfLimit - 1; index >= 0; index--)
            {
                if (index < halfLimit - index - 1)
                {
                    break;
                }
                Temporary = EncryptBuffer[index];
                EncryptBuffer[index] = EncryptBuffer[(halfLimit - 1) - index];
                EncryptBuffer[(halfLimit - 1) - index] = Temporary;
            }

            for (int index = halfLimit - 1; index >= 0; index--)
            {
                if (index < halfLimit - index - 1)
                {
                    break;
                }
                Temporary = EncryptBuffer[(limit - halfLimit) + index];
                EncryptBuffer[(limit - halfLimit) + index] = EncryptBuffer[limit - 1 - index];
                EncryptBuffer[(limit - 1) - index] = Temporary;
            }
            
            // Visits bytes outward from the middle, alternating right then left, until one side
            // runs off the buffer. Five bytes are visited in the order 2, 1, 3, 0, 4, so each byte
            // is XORed exactly once.
            for (int index = 1; true ; index++)
            {
                if (index%2 == 0)
                {
                    halfLimit = (tmpLimit - (index / 2));
                    if (halfLimit < 0)
                    {
                        break;
                    }
                }
                else
                {
                    halfLimit = tmpLimit + ((index - 1) / 2);
                    if (halfLimit >= limit)
                    {
                        break;
                    }
                }

                Temporary = EncryptBuffer[halfLimit];
                EncryptBuffer[halfLimit] = (byte)(EncryptBuffer[halfLimit] ^ cryptNum);

                // A byte equal to the key byte would become 0, so it is XORed back and left
                // unchanged.
                if (EncryptBuffer[halfLimit] == 0)
                    EncryptBuffer[halfLimit] = (byte)(EncryptBuffer[halfLimit] ^ cryptNum);

                localKey += 17 + cryptNum;
                // halfLimit is reused here as the sum for the next key byte; the position is
                // recomputed at the top of the next pass.
                halfLimit = localKey + cryptNum + Temporary + EncryptBuffer[halfLimit];
                // The sum is cut to its low byte before taking 223 as the modulus, so key bytes
                // range from 0 to 222.
                cryptNum = (byte)((byte)halfLimit % 223);
            }

            return (BinaryEncoder.BinaryToString(EncryptBuffer));
        }
        public static string DecryptString(string EncryptString)
        {
            return (SimpleStringBinaryConverter.GetString(DecryptBinary(EncryptString)));
        }
        public static byte[] DecryptBinary(string EncryptString)
        {
            byte[] DecryptBuffer = BinaryEncoder.StringToBinary(EncryptString);
            int limit = DecryptBuffer.Length;
            int localKey = 17;
            int halfLimit;
            int tmpLimit = limit;
            byte Temporary;

            byte cryptNum = (byte)(89 ^ limit);
            
            tmpLimit = limit;
            tmpLimit -= tmpLimit % 2;
            tmpLimit /= 2;

            // Runs the same XOR pass as encryption; the half reversals, which undo themselves,
            // come after it.
            for (int index = 1; true; index++)
            {
                if (index % 2 == 0)
                {
                    halfLimit = (tmpLimit - (index / 2));
                    if (halfLimit < 0)
                    {
                        break;
                    }
                }
                else
                {
                    halfLimit = tmpLimit + ((index - 1) / 2);
                    if (halfLimit >= limit)
                    {
                        break;
                    }
                }

                Temporary = DecryptBuffer[halfLimit];
                DecryptBuffer[halfLimit] = (byte)(DecryptBuffer[halfLimit] ^ cryptNum);

                if (DecryptBuffer[halfLimit] == 0)
                    DecryptBuffer[halfLimit] = (byte)(DecryptBuffer[halfLimit] ^ cryptNum);
                localKey += 17 + cryptNum;
                halfLimit = localKey + cryptNum + Temporary + DecryptBuffer[halfLimit];
                cryptNum = (byte)((byte)halfLimit % 223);
            }

            //reverse each half
            halfLimit = tmpLimit;
            for (int index = halfLimit - 1; index >= 0; index--)
            {
                if (index < halfLimit - index - 1)
                {
                    break;
                }
                Temporary = DecryptBuffer[index];
                DecryptBuffer[index] = DecryptBuffer[(halfLimit - 1) - index];
                DecryptBuffer[(halfLimit - 1) - index] = Temporary;
            }

            for (int index = halfLimit - 1; index >= 0; index--)
            {
                if (index < halfLimit - index - 1)
                {
                    break;
                }
                Temporary = DecryptBuffer[(limit - halfLimit) + index];
                DecryptBuffer[(limit - halfLimit) + index] = DecryptBuffer[limit - 1 - index];
                DecryptBuffer[(limit - 1) - index] = Temporary;
            }

            return (DecryptBuffer);
        }
    }
}
