using System;
using System.Windows.Forms;

namespace PHTest
{
    public partial class PHConnectionTest : Form
    {
        public PHConnectionTest()
        {
            InitializeComponent();
            // Logger writes into rtbLog from here on, so this has to follow InitializeComponent,
            // which creates the box.
            Logger.InitializeLogOutputToRTB(rtbLog);
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A form shown with ShowDialog is only hidden when it closes, so the using block
            // disposes it.
            using (MenuItems.Settings settings = new MenuItems.Settings())
            {
                settings.ShowDialog(this);
            }
        }

        /// <summary>
        /// Runs the three checks in turn on a cleared log, a blank line between them.
        /// </summary>
        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            Logger.ClearLog();
            TestUrl.IsConnectionAvailableCheckUpToFiveTimes();
            Logger.AppendNewLine();
            TestUrl.IsPingAvailableCheckUpToFiveTimes();
            Logger.AppendNewLine();
            TestWebCall.IsWebCallAvailable();
        }
    }
}
