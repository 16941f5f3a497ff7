using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using PHTest.MenuItems;

namespace PHTest.Tests
{
    /// <summary>
    /// PHConnectionTest's window as Program starts it; the checks run against the stand-ins.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class MainWindowTests
    {
        private PHConnectionTest _Window;

        [SetUp]
        public void ShowMainWindow()
        {
            _Window = new PHConnectionTest();
            _Window.Show();
        }

        [TearDown]
        public void CloseMainWindow()
        {
            _Window.Dispose();
        }

        private T Control<T>(Control parent, string name) where T : Control
        {
            // Searches nested controls too. Single throws if the name is missing or repeated, so a
            // renamed control fails the test at once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private string LogText
        {
            get { return Control<RichTextBox>(_Window, "rtbLog").Text; }
        }

        [Test]
        public void LogBoxShowsWhatLoggerWrites()
        {
            Logger.Log("first line");
            Logger.AppendNewLine();
            Logger.Log("");
            Logger.Log("second line");

            // RichTextBox text uses \n line ends. An empty Log call adds nothing, so the only
            // blank line comes from AppendNewLine.
            Assert.AreEqual("first line\n\nsecond line\n", LogText);

            Logger.ClearLog();
            Assert.AreEqual("", LogText);
        }

        [Test]
        public void SettingsFromTheMenuShowsStoresDefaultsAndSavesTimeouts()
        {
            // Saved first so the dialog has known values to show. Both values lie inside the 6500
            // to 180000 range.
            PHRegistry.CheckTimeout = 7000;
            PHRegistry.CallTimeout = 9000;
            Assert.IsTrue(PHRegistry.Save());
            string shownTimeouts = null;
            string storedDefaults = null;
            bool closedBySave = false;

            // The dialog is modal: this timer works it from inside its message loop.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Settings settings = Application.OpenForms.OfType<Settings>().FirstOrDefault();
                // Waits until the dialog exists and has filled its boxes. Earlier ticks return and
                // the timer keeps going.
                if (settings == null || Control<TextBox>(settings, "txtCheckTimeout").Text == "")
                {
                    return;
                }
                // Stopped first so a later tick cannot work the dialog a second time while it
                // closes.
                timer.Stop();
                TextBox checkTimeout = Control<TextBox>(settings, "txtCheckTimeout");
                TextBox callTimeout = Control<TextBox>(settings, "txtCallTimeout");
                shownTimeouts = checkTimeout.Text + "/" + callTimeout.Text;

                Control<Button>(settings, "btnDefaults").PerformClick();
                // Re-reads storage, so the value shows what btnDefaults saved and not just what it
                // put into the fields.
                PHRegistryTests.ReadAsANewStart();
                storedDefaults = PHRegistry.CheckTimeout + "/" + PHRegistry.CallTimeout;

                checkTimeout.Text = "7100";
                callTimeout.Text = "8100";
                settings.FormClosing += (closingSender, closing) => closedBySave = true;
                Control<Button>(settings, "btnSave").PerformClick();
                // If Save did not close the dialog, it is closed here so ShowDialog returns. The
                // assert on closedBySave then reports the failure instead of the test hanging.
                if (!closedBySave)
                {
                    settings.Close();
                }
            };
            timer.Start();
            // Blocks until the dialog closes. The timer's ticks run inside its modal loop.
            _Window.MainMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Settings").PerformClick();
            timer.Dispose();

            Assert.AreEqual("7000/9000", shownTimeouts);
            Assert.AreEqual("6500/6500", storedDefaults);
            Assert.IsTrue(closedBySave);
            PHRegistryTests.ReadAsANewStart();
            Assert.AreEqual(7100, PHRegistry.CheckTimeout);
            Assert.AreEqual(8100, PHRegistry.CallTimeout);
        }

        [Test]
        public void TestButtonPassesAllThreeChecksAgainstTheStandIn()
        {
            // The log is read straight after the click, so all three checks have to finish within
            // the handler.
            Control<Button>(_Window, "btnTestConnection").PerformClick();

            StringAssert.Contains("[Url Check] Test : PASSED", LogText);
            StringAssert.Contains("[Ping] Test : PASSED", LogText);
            StringAssert.Contains("[Web Call Check] Test : PASSED", LogText);
        }

        [Test]
        public void UrlCheckWhereNothingListensFailsFiveTimes()
        {
            string serviceUrl = TestUrl.sPhoneHomeServerURL;
            // Port 1 on loopback has nothing listening, so every attempt fails.
            TestUrl.sPhoneHomeServerURL = "http://127.0.0.1:1/PhoneHomeService/PhoneHomeService.asmx";
            try
            {
                Assert.IsFalse(TestUrl.IsConnectionAvailableCheckUpToFiveTimes());
            }
            finally
            {
                // Restored in finally because the URL is static and shared with the other tests.
                TestUrl.sPhoneHomeServerURL = serviceUrl;
            }

            // Expects five "Trying Again" lines, then a final FAILED line as the last entry.
            Assert.AreEqual(5, LogText.Split('\n').Count(line => line.EndsWith("FAILED. Trying Again.")));
            StringAssert.EndsWith("[Url Check] Test : FAILED\n", LogText);
        }

        [Test]
        public void PingCheckOfANameThatDoesNotResolveFails()
        {
            string server = TestUrl.sPhoneHomeServer;
            // The .invalid top-level domain is reserved and never resolves.
            TestUrl.sPhoneHomeServer = "no-such-host.invalid";
            try
            {
                Assert.IsFalse(TestUrl.IsPingAvailableCheckUpToFiveTimes());
            }
            finally
            {
                TestUrl.sPhoneHomeServer = server;
            }

            StringAssert.EndsWith("[Ping] Test : FAILED\n", LogText);
        }
    }
}
