using System.Text;

namespace PhoneHome.Lib.Tools
{
    /// <summary>
    /// Text to bytes and back, one byte a character.
    /// </summary>
    static class SimpleStringBinaryConverter
    {
        private static readonly Encoding OneBytePerCharacter = Encoding.GetEncoding("iso-8859-1");

        public static byte[] GetBytes(string Text)
        {
            return OneBytePerCharacter.GetBytes(Text);
        }

        public static string GetString(byte[] Buffer)
        {
            return OneBytePerCharacter.GetString(Buffer);
        }

        /// <summary>
        /// Makes the text particular to the assembly: each character is xored with the assembly
        /// name's, in turn. The same two inputs always give the same text, and applying the same
        /// assembly name again gives the text back.
        /// </summary>
        public static string GetString(string Text, string AssemblyName)
        {
            StringBuilder result = new StringBuilder(Text.Length);
            for (int index = 0; index < Text.Length; index++)
            {
                result.Append((char)(Text[index] ^ AssemblyName[index % AssemblyName.Length]));
            }
            return result.ToString();
        }
    }
}
