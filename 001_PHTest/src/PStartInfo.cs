/*
 * Builds System.Diagnostics.ProcessStartInfo objects for four kinds of launch: an executable, a
 * URL opened through the shell, a script file run by cmd.exe, and a command line run by cmd.exe.
 * Each builder returns null when its input is empty, and the two file-based builders also return
 * null when the file does not exist. None of them starts a process; the caller does that. The
 * runas verb only takes effect together with UseShellExecute.
 */
using System;
using diag = System.Diagnostics;
using env = System.Environment;
using System.IO;

namespace PHTest
{
	public static class PStartInfo
	{
        public static diag.ProcessStartInfo CreateProcess(string ExeFileNPath, string CmdLine, string WorkingDir, bool bUseRunAs, diag.ProcessWindowStyle WindowStyle, bool bUseShellExecute)
        {
            // File.Exists returns false for a directory, so passing a folder path also gives null.
            if (!string.IsNullOrEmpty(ExeFileNPath) && File.Exists(ExeFileNPath))
            {
                diag.ProcessStartInfo startInfo = new diag.ProcessStartInfo(ExeFileNPath, CmdLine);
                startInfo.WindowStyle = WindowStyle;
                startInfo.UseShellExecute = bUseShellExecute;

                if (bUseRunAs)
                {
                    // ProcessStartInfo uses Verb only when UseShellExecute is true, so runas has
                    // no effect here unless bUseShellExecute is also true.
                    startInfo.Verb = @"runas";
                }
                if (!string.IsNullOrEmpty(WorkingDir))
                {
                    // A trailing backslash is added, so "C:\Tools" becomes "C:\Tools\".
                    startInfo.WorkingDirectory = PathNaming.PathEndsWithSlash(WorkingDir);
                }
                else
                {
                    // Without a working directory, the executable's own folder is used:
                    // "C:\Tools\app.exe" gives "C:\Tools".
                    startInfo.WorkingDirectory = Path.GetDirectoryName(ExeFileNPath);
                }

                return startInfo;
            }
            return null;
        }

        public static diag.ProcessStartInfo LaunchUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                diag.ProcessStartInfo startInfo;
                startInfo = new diag.ProcessStartInfo(url);
                // The shell opens the URL with the handler registered for its scheme, so no
                // executable path is needed.
                startInfo.UseShellExecute = true;
                return startInfo;
            }
            return null;
        }

        public static diag.ProcessStartInfo CreateCMDScriptProcess(string scriptFileNPath, bool bUseRunAs)
        {
            if (!string.IsNullOrEmpty(scriptFileNPath) && File.Exists(scriptFileNPath))
            {
                // c: For Command Interpreter (Launch Script Path In Quotes)...
                string cmdLine = @"/C " + '"' + scriptFileNPath + '"';
                // Find Path for cmd.exe...
                string cmdPath = env.GetFolderPath(env.SpecialFolder.System);
                // The runas verb set below needs UseShellExecute, so it is turned on with it.
                diag.ProcessStartInfo startInfo = new diag.ProcessStartInfo(cmdPath + @"\CMD.exe", cmdLine);
                // CreateNoWindow is ignored when UseShellExecute is true, so the runas branch may
                // still show a console window.
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                // If Admin Privledges are required to launch the script file...
                if (bUseRunAs)
                {
                    startInfo.Verb = @"runas";
                    startInfo.UseShellExecute = true;
                }
                // The script's own folder becomes the working directory, so relative paths inside
                // the script resolve against that folder.
                startInfo.WorkingDirectory = Path.GetDirectoryName(scriptFileNPath);
                return startInfo;

            }
            return null;
        }

        public static diag.ProcessStartInfo CreateCMDDosCommandProcess(string DosCommand, bool bUseRunAs)
        {
            if (!string.IsNullOrEmpty(DosCommand))
            {
                // c: For Command Interpreter (Launch Script Path In Quotes)...
                string cmdLine = @"/C " + '"' + DosCommand + '"';
                // Find Path for cmd.exe...
                string cmdPath = env.GetFolderPath(env.SpecialFolder.System);
                diag.ProcessStartInfo startInfo = new diag.ProcessStartInfo(cmdPath + @"\CMD.exe", cmdLine);
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                // If Admin Privledges are required to launch the script file...
                if (bUseRunAs)
                {
                    startInfo.Verb = @"runas";
                    startInfo.UseShellExecute = true;
                }
                // No working directory is set, so the command runs in the directory inherited from
                // the starting process.
                return startInfo;

            }
            return null;
        }
	}
}
