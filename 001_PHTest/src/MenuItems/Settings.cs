/*
 * Edits the two timeout values kept in PHRegistry through a small form. When the form is shown,
 * the description text is built and both boxes are filled from PHRegistry. Save parses both boxes,
 * checks each with PHRegistry.IsValidValue, assigns both, and then writes them with
 * PHRegistry.Save. The digit-only filter needs two handlers: KeyDown decides whether the key is
 * allowed and records the result in nonNumberEntered, and the KeyPress that follows for the same
 * key drops the character.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace PHTest.MenuItems
{
    public partial class Settings : Form
    {
        /// <summary>
        /// Set by Numeric_TextBox_KeyDown and read by Numeric_TextBox_KeyPress. WinForms raises
        /// KeyDown before KeyPress for the same keystroke, so the flag always describes the current
        /// key.
        /// </summary>
        private bool nonNumberEntered = false;

        public Settings()
        {
            InitializeComponent();
        }

        private void Settings_Shown(object sender, EventArgs e)
        {
            // Both timeouts share one default, PHRegistry.DefaultTimeout, so the two default lines
            // show the same number.
            StringBuilder sb = new StringBuilder();
            sb.Append("Url Check Connection Timout. \n");
            sb.Append("The timeout value to try to connect to the webservice. \n");
            sb.Append(string.Format("The default is {0} ms. \n\n", PHRegistry.DefaultTimeout));
            sb.Append("Web Service Call Timout. \n");
            sb.Append("The timeout value to try to make a call to the webservice. \n");
            sb.Append(string.Format("The default is {0} ms. \n\n", PHRegistry.DefaultTimeout));
            sb.Append("For Slow Internet Connections you may need to change the values as needed.\n");
            sb.Append(string.Format("Lowest possible value is {0}. Highest possible value is {1}.\n", PHRegistry.LowestTimeout, PHRegistry.HighestTimeout));
            txtDescription.Text = sb.ToString();
            txtCheckTimeout.Text = PHRegistry.CheckTimeout.ToString();
            txtCallTimeout.Text = PHRegistry.CallTimeout.ToString();
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            txtCheckTimeout.Text = PHRegistry.DefaultTimeout.ToString();
            txtCallTimeout.Text = PHRegistry.DefaultTimeout.ToString();
            // Passing false keeps the form open. The defaults are written to the registry at once,
            // not only placed in the boxes.
            Save(false);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Save(true);
        }

        private void Save(bool bClose)
        {
            try
            {
                // int.Parse throws on an empty box, for example after every digit is erased with
                // Backspace, and on values beyond Int32. The catch below turns either case into a
                // message.
                int CheckTo = int.Parse(this.txtCheckTimeout.Text);
                int CallTo = int.Parse(this.txtCallTimeout.Text);
                // Both values are checked before either is assigned, so an out-of-range value
                // stops the save with nothing changed.
                if (!PHRegistry.IsValidValue(CheckTo))
                {
                    MessageBox.Show(string.Format("Invalid Value. CheckTimeout must be between {0} and {1}", PHRegistry.LowestTimeout.ToString(), PHRegistry.HighestTimeout.ToString()));
                    return;
                }
                if (!PHRegistry.IsValidValue(CallTo))
                {
                    MessageBox.Show(string.Format("Invalid Value. CallTimeout must be between {0} and {1}", PHRegistry.LowestTimeout.ToString(), PHRegistry.HighestTimeout.ToString()));
                    return;
                }
                PHRegistry.CheckTimeout = CheckTo;
                PHRegistry.CallTimeout = CallTo;
                // The form closes only after a successful write. On failure it stays open so the
                // user can try again.
                if (!PHRegistry.Save())
                {
                    MessageBox.Show("Error Saving the Values to the Registry");
                    return;
                }
                if (bClose) this.Close();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Numeric_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The flag is reset on every key, so one rejected key does not block the keys after
            // it.
            nonNumberEntered = false;
            // Disallow anything but numbers and backspace...
            if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9))
            {
                // Backspace is let through so digits can be erased. Delete and the arrow keys
                // still work, because those keys raise no KeyPress.
                if (e.KeyCode != Keys.Back)
                {
                    nonNumberEntered = true;
                }
            }
            // Disallow shifted keys...
            if (ModifierKeys == Keys.Shift)
            {
                // This checks for Shift alone, so Shift+1, which types '!', is rejected.
                nonNumberEntered = true;
            }
        }
        private void Numeric_TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled stops the TextBox from inserting the character.
            if (nonNumberEntered == true) e.Handled = true;
        }

    }
}
