using System;

namespace PhoneHome.Lib.Tools
{
    /// <summary>
    /// A printable text form of bytes, and back.
    /// </summary>
    static class BinaryEncoder
    {
        public static string BinaryToString(byte[] Buffer)
        {
            return Convert.ToBase64String(Buffer);
        }

        public static byte[] StringToBinary(string Text)
        {
            return Convert.FromBase64String(Text);
        }
    }
}
