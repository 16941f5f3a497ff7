/*
 * Sends log text to one RichTextBox kept in a static field. Log, AppendNewLine and ClearLog do
 * nothing until InitializeLogOutputToRTB has been given a non-null box.
 */
using System.Windows.Forms;

namespace PHTest
{
    internal static class Logger
    {
        private static RichTextBox sRTB = null;

        internal static void InitializeLogOutputToRTB(RichTextBox textBox)
        {
            // A null argument keeps the box set earlier instead of clearing it.
            if (textBox != null)
            {
                sRTB = textBox;
            }
        }

        public static void Log(string strToLog)
        {
            // Null or empty text is dropped, so no blank line appears; use AppendNewLine for that.
            if (string.IsNullOrEmpty(strToLog))
            {
                return;
            }

            if (sRTB != null)
            {
                sRTB.AppendText(strToLog + "\n");
            }
        }

        public static void AppendNewLine()
        {
            if (sRTB != null)
            {
                sRTB.AppendText("\n");
            }
        }

        public static void ClearLog()
        {
            if (sRTB != null)
            {
                sRTB.Text = string.Empty;
            }
        }
    }
}
