/*
 * Exercises PStarter's tracking of the processes it starts: lookup by executable name, killing,
 * the unique-start option and cleanup of ended entries. It also checks the shell setting of
 * PStartInfo's script and command processes. The started processes are /bin/sleep 60, so the tests
 * need a system that has that binary. Before each test, SetUp runs cleanup over every tracked id,
 * so entries from an earlier test don't distort counts or lookups.
 */
using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace PHTest.Tests
{
    [TestFixture]
    public class PStarterTests
    {
        [SetUp]
        public void ForgetEndedProcesses()
        {
            PStarter.PerformGeneralCleanupOfAllStartedProcessIDs(PStarter.AllStartedProcessIDs());
        }

        private static uint StartSleep(bool bMustBeUnique)
        {
            // Sixty seconds keeps the child alive long enough for every lookup and kill in a test.
            ProcessStartInfo sleep = PStartInfo.CreateProcess("/bin/sleep", "60", null, false, ProcessWindowStyle.Normal, false);
            return PStarter.StartProcess(sleep, false, bMustBeUnique);
        }

        [Test]
        public void StartedProcessIsFoundByFileNameAndKilled()
        {
            uint pid = StartSleep(false);

            Assert.AreNotEqual(0, pid);
            // The lookup ignores case and matches the bare executable name, so "SLEEP" finds
            // /bin/sleep.
            Assert.IsTrue(PStarter.ContainsProcessExe("SLEEP"));
            Assert.AreEqual(pid, PStarter.GetFirstPIDForProcessExe("sleep"));
            CollectionAssert.Contains(PStarter.GetPIDsForProcessExe("sleep"), pid);
            CollectionAssert.Contains(PStarter.AllStartedProcessIDs(), pid);
            Assert.IsTrue(PStarter.KillProcess(pid, true, 1, false, 0));
        }

        [Test]
        public void KillClosingTheMainWindowFirstEndsTheProcess()
        {
            uint pid = StartSleep(false);

            // The test name reads the fourth argument as closing the main window first. A
            // windowless sleep must still end, and its id must then leave the tracked list.
            Assert.IsTrue(PStarter.KillProcess(pid, true, 1, true, 0));
            CollectionAssert.DoesNotContain(PStarter.AllStartedProcessIDs(), pid);
        }

        [Test]
        public void ProcessNotStartedHereIsNotKilled()
        {
            using (Process other = Process.Start("/bin/sleep", "60"))
            {
                // KillProcess refuses a pid that PStarter did not start. The process is checked as
                // still running, then killed directly so it does not outlive the test.
                Assert.IsFalse(PStarter.KillProcess((uint)other.Id, true, 0, false, 0));
                Assert.IsFalse(other.HasExited);
                other.Kill();
            }
        }

        [Test]
        public void MustBeUniqueReturnsTheRunningProcessAndCleanupForgetsTheEnded()
        {
            uint pid = StartSleep(false);
            int running = PStarter.AllStartedProcessIDs().Length;

            // With bMustBeUnique true, a second start of the same executable returns the running
            // pid and adds no entry, so the count stays the same.
            Assert.AreEqual(pid, StartSleep(true));
            Assert.AreEqual(running, PStarter.AllStartedProcessIDs().Length);
            Assert.IsTrue(PStarter.KillProcess(pid, true, 1, false, 0));

            // After the kill, cleanup over every tracked id must drop the ended sleep, so the name
            // lookups find nothing and the first-pid lookup returns 0.
            PStarter.PerformGeneralCleanupOfAllStartedProcessIDs(PStarter.AllStartedProcessIDs());
            Assert.IsFalse(PStarter.ContainsProcessExe("sleep"));
            Assert.AreEqual(0, PStarter.GetFirstPIDForProcessExe("sleep"));
        }

        [Test]
        public void RunAsScriptAndCommandGoThroughTheShell()
        {
            // GetTempFileName creates an empty file, so the script path exists; the file is
            // deleted at the end.
            string script = Path.GetTempFileName();

            Assert.IsTrue(PStartInfo.CreateCMDScriptProcess(script, true).UseShellExecute);
            Assert.IsTrue(PStartInfo.CreateCMDDosCommandProcess("dir", true).UseShellExecute);
            File.Delete(script);
        }

        [Test]
        public void EmptyDosCommandReturnsEmptyText()
        {
            // An empty command yields an empty string, not null.
            Assert.AreEqual("", PStarter.RunDosCommand(""));
        }
    }
}
