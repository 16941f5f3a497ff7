/*
 * Shows a modal pin-entry dialog that a product uses to unlock itself when it cannot reach its
 * online authentication service. ShowWindow builds a CheckActive2WindowParams and passes it in
 * through the window's Tag. Window_Loaded turns it into a CheckActiveTwo, which generates the
 * displayed key and the expected pin. Tag is then reused as the int result: it starts at -1 and
 * becomes 0 only when CheckPin sees a matching pin. Key and text handlers limit input to five
 * digits and count each distinct five-character entry as one attempt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Diagnostics;
using System.Timers;
using PhoneHome.Lib.Support;
using PhoneHome.Lib.Thread;
using PHTest.Win32;

namespace PhoneHome
{
    /// <summary>
    /// Carries the product details from ShowWindow to Window_Loaded through the window's Tag.
    /// </summary>
    public class CheckActive2WindowParams
    {
        public string ProductName;
        public string ProductVersion;
        public string SerialNumber;
        public CheckActive2WindowParams(string ProductName, string ProductVersion, string SerialNumber)
        {
            this.ProductName = ProductName;
            this.ProductVersion = ProductVersion;
            this.SerialNumber = SerialNumber;
        }
    }
    /// <summary>
    /// Interaction logic for CheckActive2Window.xaml
    /// </summary>
    public partial class CheckActive2Window : Window
    {
        #region WindowManagement Data
        public enum WindowEnum
        {
            CheckActive2Window
        }

        /// <summary>
        /// Registers this window with the dispatcher-thread window manager so WM.ShowDialog can
        /// create it from WindowEnum.CheckActive2Window.
        /// </summary>
        public static readonly WindowType[] _WindowTypes = new WindowType[] {
            new WindowType(typeof(CheckActive2Window), WindowEnum.CheckActive2Window, true, false)
        };

        /// <summary>
        /// Returns the dialog result: 0 for an accepted pin, -1 otherwise, and -1 if no window
        /// manager is available. ProductName must not be null because ToLower is called on it.
        /// </summary>
        public static int ShowWindow(string ProductName, string ProductVersion, string SerialNumber)
        {
            // Names starting with "l" or "L" show the dialog directly on the calling thread. All
            // other names go through a separate WPF dispatcher thread.
            if (ProductName.ToLower().StartsWith("l"))
            {
                CheckActive2WindowParams A = new CheckActive2WindowParams(ProductName, ProductVersion, SerialNumber);
                CheckActive2Window cW = new CheckActive2Window();
                WindowInteropHelper wiHelper = new WindowInteropHelper(cW);
                wiHelper.Owner = GetOwner();
                cW.Tag = A;
                cW.ShowDialog();
                // Window_Loaded has replaced the params object in Tag with an int by this point,
                // so the cast reads the result and not the params.
                return (int)cW.Tag;
            }

            DispatcherThread.Start(DispatcherThreatType.WPF, _WindowTypes, false, true);
            WindowManager WM = DispatcherThread.GetWMForDispatcher();
            if (WM != null)
            {
                CheckActive2WindowParams A = new CheckActive2WindowParams(ProductName, ProductVersion, SerialNumber);
                object ret = WM.ShowDialog(WindowEnum.CheckActive2Window, new WindowAttributes(GetOwner()), A);
                return (int)ret;
            }
            return -1;
        }

        /// <summary>
        /// Uses the current process's first top-level window as the dialog owner.
        /// </summary>
        private static nint GetOwner()
        {
            int pid = Process.GetCurrentProcess().Id;
            nint owner = Functions.GetFirstTopLevelWindowForProcess(pid);
            return owner;
        }
        #endregion

        /// <summary>
        /// Stays null if construction fails, and Window_Loaded then closes the dialog.
        /// </summary>
        private CheckActiveTwo _checkActive2;
        /// <summary>
        /// Incremented in textBox_EnteredPin_TextChanged before CheckPin runs, so the first attempt
        /// sees 1.
        /// </summary>
        private int _nEnteredPinCounter = 0;
        /// <summary>
        /// Holds the last five-character entry that was counted. Retyping the same pin therefore
        /// does not use up an attempt.
        /// </summary>
        private string _LastEnteredPin = "";
        public CheckActive2Window()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (Tag != null && Tag is CheckActive2WindowParams)
            {
                CheckActive2WindowParams CAParams = (CheckActive2WindowParams)Tag;
                try
                {
                    _checkActive2 = new CheckActiveTwo(CAParams.ProductName, CAParams.ProductVersion, CAParams.SerialNumber);
                }
                catch (Exception err)
                {
                    PhoneHomeClient.fileWriter.WriteLineA(String.Format("CheckActive2 Object failed to initalize for Product:{0}, Version:{1}, SerialNumber:{2} error:{3}",
                        CAParams.ProductName, CAParams.ProductVersion, CAParams.SerialNumber, err.Message));
                }
            }

            // Resets Tag to the default failure result before any pin is checked. This holds even
            // when the dialog closes at once below.
            this.Tag = -1;

            if (_checkActive2 != null)
            {
                textBlock_ProductMsg.Text = String.Format("You are seeing this Dialog, because '{0}' was unable to connect to SynoLin's Product Authentication web service.", _checkActive2.ProductName);
                textBlock_GeneratedString.Text = _checkActive2.GenerateNewKey();
                PhoneHomeClient.fileWriter.WriteLineA(String.Format("CheckActive Pin Entry shown with Generated Key:{0}", textBlock_GeneratedString.Text));
                textBlock_GotoUrl.Inlines.Add(new Run("Please use the above generated authentication code to retrieve the pin by going to "));
                var hl = new Hyperlink(new Run(String.Format("http://{0}.example/productauthentication/", _checkActive2.ProductName.ToLower())));
                hl.NavigateUri = new Uri(String.Format("http://{0}.example/productauthentication/", _checkActive2.ProductName.ToLower()));
                hl.RequestNavigate += new RequestNavigateEventHandler(hl_RequestNavigate);
                textBlock_GotoUrl.Inlines.Add(hl);
                textBlock_GotoUrl.Inlines.Add(new Run(String.Format(". Closing this dialog or entering an invalid pin will terminate the application '{0}'. The pin will unlock the application '{0}' for 90 days. The Pin is time sensitive and will only work during the same hour it was created.", _checkActive2.ProductName)));
                textBlock_GotoUrl.Inlines.Add(new LineBreak());
                textBlock_GotoUrl.Inlines.Add(new LineBreak());
                textBlock_GotoUrl.Inlines.Add(new Run("Enter 5-digit pin to continue:"));
            }
            else 
            {
                Close();
            }
        }

        void hl_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link externally and marks the event handled, so WPF itself does not try to
            // navigate.
            Process.Start(PHTest.PStartInfo.LaunchUrl(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void CheckPin()
        {
            // Asks for the expected pin again on every check instead of caching it.
            string correctPin = _checkActive2.GeneraledPiM();
            // Entries are ignored once the counter reaches 5.
            if (!String.IsNullOrEmpty(textBox_EnteredPin.Text) && textBox_EnteredPin.Text.Length == 5 && _nEnteredPinCounter < 5)
            {
                if (correctPin == textBox_EnteredPin.Text)
                {
                    Tag = 0;
                    PhoneHomeClient.fileWriter.WriteLineA("Pin Entered is valid");
                    Close();
                }
                else
                {
                    // Traced: first wrong pin gives counter 1 and 3 remaining. The fourth wrong
                    // pin gives counter 4 and 0 remaining.
                    int nRemainingTries = 4 - _nEnteredPinCounter;
                    PhoneHomeClient.fileWriter.WriteLineA(String.Format("Pin Entered is invalid Pin:{0} nRemainingTries:{1}", textBox_EnteredPin.Text, nRemainingTries));
                    lblNoOfTriesRemaining.Content = String.Format("You have {0} tries remaining. {1}", nRemainingTries, nRemainingTries > 0 ? "" : " Exiting Application...");
                    lblNoOfTriesRemaining.Foreground = (nRemainingTries > 0 ? Brushes.Green : Brushes.Red);
                    // When no tries remain, the close is handed to TTimerDisp with 3000 and true.
                    // The label stays visible until then, and Tag keeps -1.
                    if (nRemainingTries == 0)
                    {
                        ElapsedEventHandler TimerExecuter = (object sender, ElapsedEventArgs e) =>
                        {
                            Close();
                        };
                        TTimerDisp t = new TTimerDisp(TimerExecuter, 3000, true);
                    }
                }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void textBox_EnteredPin_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox L_sender = (TextBox)sender;
            // Top-row digit keys are named "D0" to "D9". Stripping the "D" turns, for example,
            // Key.D7 into "7" so the digit test below sees it.
            string key = e.Key.ToString();
            if (key.Length == 2 && key.StartsWith("D"))
                key = key.Substring(1);
            // Blocks single-character keys that are not digits, such as letter keys. Longer key
            // names like NumPad5 or Back pass through.
            if (key.Length == 1 && (Char.IsLetter(key, 0) || Char.IsPunctuation(key, 0) || Char.IsSeparator(key, 0) || Char.IsSymbol(key, 0) || Char.IsWhiteSpace(key, 0)))
            {
                e.Handled = true;
                return;
            }
            // Stops typed digits once five are present. Pasted text is handled in
            // textBox_EnteredPin_TextChanged instead.
            if (key.Length == 1 && Char.IsDigit(key, 0) && L_sender.Text.Length >= 5)
            {
                e.Handled = true;
                return;
            }
        }


        private void textBox_EnteredPin_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox L_sender = (TextBox)sender;
            // Text longer than five characters, for example from a paste, reverts to the last
            // counted entry. That assignment raises this handler again, but it equals
            // _LastEnteredPin, so it is not counted.
            if (L_sender.Text.Length > 5)
            {
                L_sender.Text = _LastEnteredPin;
                return;
            }
            // Only a new five-character value counts as an attempt and triggers CheckPin.
            if (L_sender.Text.Length == 5 && _LastEnteredPin != L_sender.Text)
            {
                _nEnteredPinCounter++;
                _LastEnteredPin = L_sender.Text;
                CheckPin();
            }
        }
    }
}
