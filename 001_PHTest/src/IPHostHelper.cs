using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.IO;
using System.Management;

using PHTest.Win32;

namespace PHTest
{
    public static class IPHostHelper
    {
        #region Public Static Methods

        /// <summary>
        /// Drops every address whose text contains "::", which removes IPv6 addresses such as ::1
        /// and fe80::1, but not those written without a "::" run.
        /// </summary>
        public static String[] GetAllLocalIPAddresses()
        {
            // stores the host name of the machine
            String strHostName = System.Net.Dns.GetHostName();

            // get the IP entry
            IPHostEntry ipEntry = System.Net.Dns.GetHostEntry(strHostName);

            List<String> tmpAddressesListToRetrun = new List<string>();

            // for each address
            foreach (IPAddress tmpItemAddress in ipEntry.AddressList)
            {
                // ipv4 addresses will be "127.0.0.1" instead of "::1" for ipv6
                // if no "::" is found in the address, it must be ipv4 address
                if (!(tmpItemAddress.ToString().Contains("::")))
                {
                    tmpAddressesListToRetrun.Add(tmpItemAddress.ToString());
                }
            }

            return tmpAddressesListToRetrun.ToArray();
        }

        /// <summary>
        /// Reduces a data source to its host. For example "srv:1433" gives "srv", "\\srv\share\x"
        /// gives "srv" and "srv\inst" gives "srv".
        /// </summary>
        public static String GetServerNameFromADataSource(String DataSource)
        {
            if (!String.IsNullOrEmpty(DataSource))
            {
                // they made it like host:port instead, trim it off
                if (DataSource.Contains(":") && DataSource[1] != ':')
                {
                    Int32 indexOfColons = DataSource.IndexOf(":");
                    if (indexOfColons != -1)
                    {
                        DataSource = DataSource.Substring(0, indexOfColons);
                    }
                }

                String host = String.Empty;

                // they may have also given us a c:\ path for a share if mapped
                Boolean bIsThisALocalPath = DataSource.Contains(@":\");

                if (bIsThisALocalPath)
                {
                    // dont try to mess with the logic below, since the value starts with \\
                    String resolvedToUNCShare = ResolveToUNCIfNeeded(DataSource);

                    if (!resolvedToUNCShare.StartsWith(@"\\"))
                    {
                        // we got nothing back, return self
                        return Dns.GetHostName();
                    }

                    host = resolvedToUNCShare.Substring(2);

                    Int32 slashIndex = host.IndexOf(@"\");

                    if (slashIndex != -1)
                    {
                        host = host.Substring(0, slashIndex);
                    }
                }

                // they made it a unc share path
                Boolean bIsThisAuncShare = DataSource.StartsWith(@"\\");

                if (bIsThisAuncShare)
                {
                    host = DataSource.Substring(2);

                    Int32 slashIndex = host.IndexOf(@"\");

                    if (slashIndex != -1)
                    {
                        host = host.Substring(0, slashIndex);
                    }
                }

                // its just a host name
                if (!bIsThisALocalPath && !bIsThisAuncShare)
                {
                    Int32 slashIndex = DataSource.IndexOf(@"\");

                    if (slashIndex != -1)
                    {
                        host = DataSource.Substring(0, slashIndex);
                    }
                    else
                    {
                        host = DataSource;
                    }
                }

                return host;
            }

            return String.Empty;
        }

        /// <summary>
        /// Gets Whether A IPv4 Address Is Local To This Machine.
        /// </summary>
        /// <param name="host">IPv4 Address To Test For Locality</param>
        /// <returns>IPv4 Is Local</returns>
        public static Boolean IsHostOrIPLocal(String host)
        {
            if (!String.IsNullOrEmpty(host))
            {
                IPAddress hostAsIp = null;

                //
                // If the host is a valid IP address
                // else if the host is a valid string
                //
                if (IPAddress.TryParse(host, out hostAsIp))
                {
                    // A loopback address is always this machine's own
                    if (IPAddress.IsLoopback(hostAsIp))
                    {
                        return true;
                    }

                    //
                    // Get the local IP address array
                    //
                    String[] strLocalIPs = GetAllLocalIPAddresses();

                    //
                    // Loop through all the local IP addresses
                    //
                    foreach (String tmpIP in strLocalIPs)
                    {
                        //
                        // If the local IP address is the same as the host passed
                        // The host is local
                        //
                        if (tmpIP == host)
                        {
                            return true;
                        }
                    }

                    //
                    // No Match, Return False
                    //
                    return false;
                }
                else
                {
                    // Host names are compared to the local name without regard to case; fully
                    // qualified names and aliases do not match.
                    return (String.Compare(host, Dns.GetHostName(), true) == 0);
                }
            }
            else
            {
                // A null or empty host is treated as a caller error and throws rather than
                // returning false.
                throw new ArgumentException("Invalid host");
            }
        }

        public static Boolean HasConnection()
        {
            // Wininet fills this flag set in; a false return or the OFFLINE bit both mean no
            // connection.
            Definitions.ConnectionStatusEnum connectionStatus = 0;

            bool bIsConnectedStatus = Wininet.InternetGetConnectedState(ref connectionStatus, 0);
            if (!bIsConnectedStatus)
            {
                return false;
            }

            if ((connectionStatus & Definitions.ConnectionStatusEnum.INTERNET_CONNECTION_OFFLINE) != 0)
            {
                return false;
            }

            return true;
        }

        public static IPAddress GetIpForHost(String host)
        {
            IPAddress address = null;

            try
            {                
                if (!IPAddress.TryParse(host, out address))
                {
                    // The first resolved address is used. When it is IPv6, the host's own first
                    // IPv4 address is taken instead, if it has one.
                    IPAddress[] hostAddresses = Dns.GetHostEntry(host).AddressList;
                    address = hostAddresses[0];

                    if (address.ToString().Contains("::"))
                    {
                        // is v6, get the ipv4 address of the same host
                        address = Array.Find(hostAddresses, hostAddress => hostAddress.AddressFamily == AddressFamily.InterNetwork) ?? address;
                    }
                 }
            }
            catch (Exception ex)
            {
            }

            return address;
        }

        public static Boolean IsPortOpen(IPAddress ip, int port)
        {
            Boolean returnValue = false;

            if (ip != null && port > 0)
            {
                // The client is closed whether the connect succeeds or not.
                TcpClient client = new TcpClient();
                try
                {
                    client.Connect(ip, port);
                    returnValue = true;
                    client.Close();
                }                
                catch (Exception ex)
                {                
                    client.Close();
                }
            }

            return returnValue;
        }

        public static Boolean PingHost(String host, Int32 nTimeout, Int32 nTrys)
        {
            // just in case, cache the ip and use it
            // get the dns of the host

            IPAddress address = null;

            if (!IPAddress.TryParse(host, out address))
            {
                address = GetIpForHost(host);
            }

            if (address == null)
            {
                return false;
            }


            // once we have the ip, ping it
            PingOptions options = new PingOptions(128, true);

            Ping pingSender = new Ping();

            // Create a buffer
            byte[] buffer = new byte[32];
            Boolean bPinged = false;

            // test connection
            if (HasConnection())
            {
                for (int nTry = 0; nTry < nTrys; ++nTry)
                {
                    try
                    {
                        // Every try is sent even after an earlier one succeeds, so a single
                        // success in nTrys attempts returns true.
                        PingReply reply = pingSender.Send(address, nTimeout, buffer, options);

                        if (reply != null)
                        {
                            switch (reply.Status)
                            {
                                case IPStatus.Success:
                                    bPinged = true;
                                    break;
                                case IPStatus.TimedOut:
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    catch (PingException ex)
                    {
                    }
                    catch (SocketException es)
                    {
                    }
                }
            }

            pingSender.Dispose();
            return bPinged;
        }

        #endregion






        #region Private Static Methods

        /// <summary>
        /// Given a file name like M:\tests\hello there, will return
        /// \\server\share\tests\hello there
        /// If the file name is not relative to a share, it will change return the input
        /// </summary>
        /// <param name="pPath"></param>
        /// <returns></returns>
        public static String ResolveToUNCIfNeeded(String pPath)
        {
            if (String.IsNullOrEmpty(pPath))
            {
                return String.Empty;
            }

            // Returns "" for null or empty input and returns UNC input unchanged; other paths go
            // through a WMI lookup of the drive, which can throw.
            ManagementObject share = new ManagementObject();

            // already a UNC path, just return it
            if (pPath.StartsWith(@"\\"))
            {
                return pPath;
            }

            String driveLetter = GetDriveLetter(pPath);
            share.Path = new ManagementPath(string.Format("Win32_LogicalDisk='{0}'", driveLetter));

            uint driveType = Convert.ToUInt32(share["DriveType"]); // CDROM = 5, Removable Disk = 2, Hard Drive = 3, Network Drive = 4
            String sharePath = Convert.ToString(share["ProviderName"]); 

            share.Dispose();
            share = null;

            // The drive is a network mapped drive, so lets return the mapped path
            if (driveType == 4)
            {
                // For a network drive the provider name holds the \\server\share root. For
                // example, M:\tests with root \\srv\share gives \\srv\share\tests.
                return sharePath + pPath.Substring(2); // pPath.Substring(2) includes the backslash
            }
            else
            {
                return driveLetter + pPath.Substring(2);
            }
        }

        /// <summary>
        /// pPath must not be null. It throws where the WMI lookup fails, and only DriveType 4
        /// counts as a network drive.
        /// </summary>
        public static Boolean isNetworkDrive(String pPath)
        {
            ManagementObject share = new ManagementObject();

            // already a UNC path
            if (pPath.StartsWith(@"\\"))
            {
                return true;
            }

            String driveLetter = GetDriveLetter(pPath);
            share.Path = new ManagementPath(string.Format("Win32_LogicalDisk='{0}'", driveLetter));

            uint driveType = Convert.ToUInt32(share["DriveType"]); // CDROM = 5, Removable Disk = 2, Hard Drive = 3, Network Drive = 4

            share = null;

            // The drive is a network mapped drive
            if (driveType == 4)
            {
                return true;
            }

            return false;
        }

        // If the share is say M:\tests\hello there
        // match would return M:
        private static String GetDriveLetter(String pPath)
        {
            if (pPath.StartsWith(@"\\"))
            {
                throw new ArgumentException("A UNC path was passed to GetDriveLetter");
            }

            // GetDirectoryRoot("M:\tests") returns "M:\"; removing the separator leaves "M:", the
            // key that Win32_LogicalDisk expects.
            String pre = System.IO.Directory.GetDirectoryRoot(pPath);
            return pre.Replace(System.IO.Path.DirectorySeparatorChar.ToString(), "");
        }

        #endregion
    }
}
