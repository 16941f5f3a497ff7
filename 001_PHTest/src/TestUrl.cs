/*
 * Runs two reachability tests against a fixed server: an HTTP request to a service URL and an ICMP
 * ping through IPHostHelper.PingHost. Each test is tried up to five times, with a 250 ms pause
 * after each failed attempt. Every attempt and the final PASSED or FAILED are written through
 * Logger. Both tests take their timeout from PHRegistry.CheckTimeout.
 */
using System;
using System.Net;
using System.Threading;

namespace PHTest
{
    internal static class TestUrl
    {
        public static string sPhoneHomeServer = "services.phonehome.example";
        public static string sPhoneHomeServerURL = "http://services.phonehome.example/PhoneHomeService/PhoneHomeService.asmx";

        /// <summary>
        /// Only an HTTP 200 counts as available. Any other returned status closes the response and
        /// gives false. Any exception, including the WebException that error statuses raise, is
        /// logged and gives false.
        /// </summary>
        private static bool ConnectionAvailable(string strServer)
        {
            try
            {
                HttpWebRequest reqFP = (HttpWebRequest)HttpWebRequest.Create(strServer);
                // HttpWebRequest.Timeout is in milliseconds, so CheckTimeout is used as
                // milliseconds.
                reqFP.Timeout = PHRegistry.CheckTimeout;
                HttpWebResponse rspFP = (HttpWebResponse)reqFP.GetResponse();
                if (rspFP.StatusCode == HttpStatusCode.OK)
                {
                    rspFP.Close();
                    return true;
                }
                rspFP.Close();
                return false;
            }
            catch (Exception ex)
            {
                Logger.Log(string.Format("Connection Error: {0}", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Stops at the first success. If all five tries fail, it makes five requests and five 250
        /// ms pauses, about 1.25 s of sleep plus request time. If nTimes is zero or less, it
        /// returns false without trying.
        /// </summary>
        private static bool ConnectionAvailableCheckUpToNTimes(string strServer, int nTimes)
        {
            for (int i = 0; i < nTimes; ++i)
            {
                Logger.Log("Trying To Connect to PhoneHome Url... Try #" + (i + 1).ToString());
                if (ConnectionAvailable(strServer))
                {
                    Logger.Log("Connection Attempt #" + (i + 1).ToString() + " SUCCEEDED. Test Passed.");
                    return true;
                }
                Logger.Log("Connection Attempt #" + (i + 1).ToString() + " FAILED. Trying Again.");

                // With a single try there is no pause.
                if (nTimes > 1)
                {
                    Thread.Sleep(250);
                }
            }

            return false;
        }

        private static bool PingCheckUpToNTimes(string strServer, int nTimes)
        {
            for (int i = 0; i < nTimes; ++i)
            {
                Logger.Log("Trying To ping PhoneHome Server ... Try #" + (i + 1).ToString());
                // Each call asks PingHost for one echo, so retries come from this loop. PingHost
                // gives false without pinging when the name does not resolve or HasConnection
                // reports offline.
                if (IPHostHelper.PingHost(sPhoneHomeServer, PHRegistry.CheckTimeout, 1))
                {
                    Logger.Log("Ping Attempt #" + (i + 1).ToString() + " SUCCEEDED. Test Passed.");
                    return true;
                }
                Logger.Log("Ping Attempt #" + (i + 1).ToString() + " FAILED. Trying Again.");

                if (nTimes > 1)
                {
                    Thread.Sleep(250);
                }
            }

            return false;
        }

        /// <summary>
        /// The result is both logged and returned to the caller.
        /// </summary>
        public static bool IsConnectionAvailableCheckUpToFiveTimes()
        {
            Logger.Log("Starting [Url Check] Test");

            bool bConnectionAvailable = ConnectionAvailableCheckUpToNTimes(sPhoneHomeServerURL, 5);

            if (bConnectionAvailable)
            {
                Logger.Log("[Url Check] Test : PASSED");
            }
            else
            {
                Logger.Log("[Url Check] Test : FAILED");
            }

            return bConnectionAvailable;
        }

        public static bool IsPingAvailableCheckUpToFiveTimes()
        {
            Logger.Log("Starting [Ping] Test");

            bool bPingAvailable = PingCheckUpToNTimes(sPhoneHomeServer, 5);

            if (bPingAvailable)
            {
                Logger.Log("[Ping] Test : PASSED");
            }
            else
            {
                Logger.Log("[Ping] Test : FAILED");
            }

            return bPingAvailable;
        }
    }
}
