using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Threading;
using System.Security;
using System.Security.AccessControl;
using System.Windows.Forms;

using PHTest.Win32;

namespace PHTest
{
    public static class PStarter
    {
        #region Private Variables

        /// <summary>
        /// PID is the Keys.
        /// The file name is the value
        /// </summary>
        private static Dictionary<UInt32, String> _StartedProcesses = new Dictionary<UInt32, String>();

        #endregion        


        #region StartProcessesSection

        /// <summary>
        /// Returns an empty string when the command cannot be built, the program file is missing,
        /// or starting or reading fails.
        /// </summary>
        public static String RunDosCommand(String DosCommand)
        {
             ProcessStartInfo processStart = PStartInfo.CreateCMDDosCommandProcess(DosCommand, true);
             String strOut = String.Empty;
                
                // the command to execute is valid
                if (processStart != null && System.IO.File.Exists(processStart.FileName))
                {
                    // The output is only read without the shell, so the command runs unelevated.
                    processStart.UseShellExecute = false;
                    processStart.RedirectStandardOutput = true;
                    try
                    {
                        Process p = Process.Start(processStart);

                        // Standard output is read to the end before WaitForExit, so a child that
                        // fills the pipe buffer cannot block waiting for a reader.
                        strOut = p.StandardOutput.ReadToEnd();
                        
                        // this call is necesary becuase we may not  be able to read the STDOUT/STDERR of
                        // this subprocess (new process) untill after WaitForExit
                        p.WaitForExit();
                        
                        if (String.IsNullOrEmpty(strOut))
                            strOut = p.StandardOutput.ReadToEnd();

                        p.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }

                return strOut;
        }

        /// <summary>
        /// Starts An Executable Process With The Values Defined In The Parameter Object.
        /// </summary>
        /// <param name="processStart">Defined Process Start Parameters</param>
        /// <param name="bMustBeUnique">Start None While One Started Here From The Same File Runs</param>
        /// <returns>Started Process ID, Or The Running One's When It Must Be Unique</returns>
        public static UInt32 StartProcess(ProcessStartInfo processStart, bool bWait, Boolean bMustBeUnique)
        {
            // the command to execute is valid
            if (processStart != null && System.IO.File.Exists(processStart.FileName))
            {
                // Recorded lowercased, as ContainsProcessExe looks it up.
                String fileName = Path.GetFileName(processStart.FileName).ToLower();

                if (bMustBeUnique)
                {
                    foreach (UInt32 runningPID in GetPIDsForProcessExe(fileName))
                    {
                        if (IsProcessRunning(runningPID))
                        {
                            return runningPID;
                        }
                    }
                }

                try
                {
                    using (Process p = Process.Start(processStart))
                    {
                        _StartedProcesses[(UInt32)p.Id] = fileName;

                        if (bWait)
                        {
                            p.WaitForExit();
                        }

                        return (UInt32)p.Id;
                    }
                }
                catch (Exception)
                {
                }
            }

            return 0;
        }

        /// <summary>
        /// Kills A Process With The Given PID Derived From StartProcess.
        /// </summary>
        /// <param name="PID">Process ID To Kill</param>
        /// <param name="bMustBeHaveBeenStartedByUs">Only Kill The Process If It Was Started By Us</param>
        /// <param name="CloseWaitTimeInSeconds">Time To Wait After Killing</param>
        /// <param name="bTryClosingMainWindowFirst">Try Closing The Main Window Before Killing</param>
        /// <param name="MainWindowCloseWaitTimeInSeconds">Time To Wait After Closing The Main Window</param>
        /// <returns>True If The Process Is No Longer Running</returns>
        public static Boolean KillProcess(
            UInt32 PID,
            Boolean bMustBeHaveBeenStartedByUs,
            UInt32 CloseWaitTimeInSeconds,
            Boolean bTryClosingMainWindowFirst,
            UInt32 MainWindowCloseWaitTimeInSeconds
            )
        {
            Boolean bProcIdGoodValues = true;

            if (PID == 0)
            {
                bProcIdGoodValues = false;
            }

            if (bProcIdGoodValues)
            {
                if (bMustBeHaveBeenStartedByUs)
                {
                    bProcIdGoodValues = _StartedProcesses.ContainsKey(PID);
                }
            }

            if (bProcIdGoodValues)
            {
                Process procToKill = null;

                try
                {
                    procToKill = Process.GetProcessById((Int32)PID);
                }
                catch (Exception)
                {
                }

                if (procToKill != null)
                {
                    if (bTryClosingMainWindowFirst)
                    {
                        // MainWindowHandle can be zero for a process without a visible main
                        // window, so the first top-level window is looked up instead.
                        IntPtr hwndMainWindow = procToKill.MainWindowHandle;

                        if (hwndMainWindow == IntPtr.Zero)
                        {
                            hwndMainWindow = Win32.Functions.GetFirstTopLevelWindowForProcess((Int32)PID);
                        }

                        if (hwndMainWindow != IntPtr.Zero)
                        {
                            if (Win32.User32.IsWindow(hwndMainWindow))
                            {
                                // Both CloseMainWindow and a posted WM_CLOSE are used; after the
                                // wait the process is looked up again, and if it has already
                                // exited the Kill is skipped.
                                procToKill.CloseMainWindow();
                                User32.PostMessage(hwndMainWindow, WindowsMessagesConstants.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);

                                TimeSpan mainWindowCloseWaitTime = TimeSpan.FromSeconds(MainWindowCloseWaitTimeInSeconds);
                                // The seconds are turned into milliseconds and cast to Int32, so
                                // waits above about 24 days overflow the cast.
                                Thread.Sleep((Int32)mainWindowCloseWaitTime.TotalMilliseconds);

                                try
                                {
                                    procToKill = null;
                                    procToKill = Process.GetProcessById((Int32)PID);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }

                    try
                    {
                        if (procToKill != null)
                        {
                            procToKill.Kill();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The final wait always runs, even when the process had already gone; a
                    // 0-second value checks straight away.
                    TimeSpan closeWaitTime = TimeSpan.FromSeconds(CloseWaitTimeInSeconds);
                    Thread.Sleep((Int32)closeWaitTime.TotalMilliseconds);

                    try
                    {
                        procToKill = null;
                        procToKill = Process.GetProcessById((Int32)PID);
                    }
                    catch (Exception)
                    {
                    }

                    // null means that its dead; Mono still finds an ended child, which has exited
                    if (procToKill == null || procToKill.HasExited)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets All Running Processes Given A Process Name.
        /// </summary>
        /// <param name="ProcessName">Process Name To Search With</param>
        /// <returns>Array Of All Matched Result Processes</returns>
        public static Process[] AllRunningProcessesOf(String ProcessName)
        {
            if (!String.IsNullOrEmpty(ProcessName))
            {
                try
                {
                    // Declare List To Contain Running Processes
                    List<Process> tmpProcesses = new List<Process>();

                    // Get All Running Processes With Given Name
                    Process[] getAllExistingProcesses = Process.GetProcessesByName(ProcessName);

                    // If There Are Any Processes
                    if (getAllExistingProcesses != null && getAllExistingProcesses.Length > 0)
                    {
                        // For Each Process
                        foreach (var tmpItem in getAllExistingProcesses)
                        {
                            // Add Process To List
                            tmpProcesses.Add(tmpItem);
                        }
                    }

                    // Return Processes As Array
                    return tmpProcesses.ToArray();
                }
                catch (Exception)
                {
                }
            }

            // If Invalid ProcessName Return Zero Length
            return new Process[0];
        }

        /// <summary>
        /// Gets All Running PIDs Of Managed Processes.
        /// </summary>
        /// <returns>The PIDs Started Here Whose Process Still Runs</returns>
        public static UInt32[] AllStartedProcessIDs()
        {
            List<UInt32> runningPIDs = new List<UInt32>();

            foreach (UInt32 pid in _StartedProcesses.Keys)
            {
                if (IsProcessRunning(pid))
                {
                    runningPIDs.Add(pid);
                }
            }

            return runningPIDs.ToArray();
        }

        /// <summary>
        /// Forgets every started PID that is not in the given array.
        /// </summary>
        public static void PerformGeneralCleanupOfAllStartedProcessIDs(UInt32[] currentlyRunningPIDs)
        {
            List<UInt32> endedPIDs = new List<UInt32>();

            foreach (UInt32 pid in _StartedProcesses.Keys)
            {
                if (Array.IndexOf(currentlyRunningPIDs, pid) < 0)
                {
                    endedPIDs.Add(pid);
                }
            }

            foreach (UInt32 pid in endedPIDs)
            {
                _StartedProcesses.Remove(pid);
            }
        }

        /// <summary>
        /// True while a process with the PID runs.
        /// </summary>
        private static Boolean IsProcessRunning(UInt32 PID)
        {
            try
            {
                return !Process.GetProcessById((Int32)PID).HasExited;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region StartedProcessIDsSearchingSection

        /// <summary>
        /// Returns whether the executable file was started from this
        /// </summary>
        /// <param name="FileName">Executable File Name</param>
        /// <returns></returns>
        public static Boolean ContainsProcessExe(String FileName)
        {
            // The lookup lowercases FileName, so stored values must be lowercase to match; a null
            // FileName throws.
            return _StartedProcesses.ContainsValue(FileName.ToLower());
        }

        /// <summary>
        /// Gets The First PID For The Executeable File 
        /// </summary>
        /// <param name="FileName">Executable File Name To Get The PID For</param>
        /// <returns>PID On Success, Otherwise 0</returns>
        public static UInt32 GetFirstPIDForProcessExe(String FileName)
        {
            if (PStarter.ContainsProcessExe(FileName))
            {
                foreach (UInt32 tmpItem in _StartedProcesses.Keys)
                {
                    // The comparison ignores case here, but it is only reached after the
                    // lowercased ContainsValue check passes.
                    if (String.Compare(_StartedProcesses[tmpItem], FileName, true) == 0)
                    {
                        return tmpItem;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Gets All PIDs For The Executeable File 
        /// </summary>
        /// <param name="FileName">Executable File Name To Get The PIDs For</param>
        /// <returns>Array Of PIDs, Empty If None</returns>
        public static UInt32[] GetPIDsForProcessExe(String FileName)
        {
            List<UInt32> returnValue = new List<uint>();

            if (PStarter.ContainsProcessExe(FileName))
            {
                foreach (UInt32 pid in _StartedProcesses.Keys)
                {
                    if (String.Compare(_StartedProcesses[pid], FileName, true) == 0)
                    {
                        returnValue.Add(pid);
                    }
                }
            }

            return returnValue.ToArray();
        }

        #endregion
    }
}
