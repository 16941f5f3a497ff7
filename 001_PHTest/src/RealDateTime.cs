using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace PHTest
{
	public static class RealDateTime
	{
        private static string NAVY_TIME_SERVER_GOV_WEB_URL = "http://tycho.usno.navy.mil/cgi-bin/time.pl?n=";

        /// <summary>
        /// Returns DateTime.MinValue on any failure; callers test against that value.
        /// </summary>
        public static DateTime GetNavyTime()
        {
            DateTime dtUTCRef, ret;
            try
            {
                dtUTCRef = new DateTime(1970, 1, 1);

                // Current local time since 1970 in ms is appended to the query, so each request
                // URL differs.
                TimeSpan span = DateTime.Now - dtUTCRef;
                double d = Math.Floor(span.TotalMilliseconds);
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(NAVY_TIME_SERVER_GOV_WEB_URL + ((long)d).ToString());
                request.AllowAutoRedirect = false;
                request.Timeout = PHRegistry.CheckTimeout;

                DateTime start = DateTime.Now;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                //read the response stream
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(1252));

                double ticks = (DateTime.Now - start).TotalMilliseconds;
                Trace.Write("Request took " + ticks.ToString() + " to Complete");

                //get the response string
                string responseString = reader.ReadToEnd();
                reader.Close();
                response.Close();

                //check to make sure something is returned
                if (!string.IsNullOrEmpty(responseString))
                {
                    //look for all 13 digits, grouped so that we can pull them out	
                    Regex r = new Regex(">(\\d{13})</t>");
                    Match m = r.Match(responseString);

                    string num = m.Groups[1].ToString();
                    Trace.Write(num);

                    //check to make sure the expression returned 1 match.
                    if (m.Groups.Count == 2)
                    {
                        //since the suffix of 13 digits is the number of milliseconds
                        //from 1970, add that to the original date and return our number.
                        double serverTicks = double.Parse(m.Groups[1].ToString());
                        DateTime serverDateTime = dtUTCRef.AddMilliseconds(serverTicks);
                        ret = serverDateTime.ToLocalTime();
                    }
                    else return DateTime.MinValue;
                }
                else return DateTime.MinValue;
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
            return ret;

        }

        /// <summary>
        /// Tried in this order when no previous server answered.
        /// </summary>
        private static string[] NISServers = new string[] {"69.25.96.13",		//GameLink Time Server
													"64.147.116.229",	//Navy Time Server #1
													"173.14.47.149",		//Active Info Kansas City, MO
													"68.216.79.113",		//GTE Internetworking Loa Angles, CA
													"131.107.13.100",		//MSN
													"129.6.15.29",		//NIST Time Server #1
													"129.6.15.28",		//NIST Time Server #2
													"64.90.182.55",		//Apple Time Server
													"207.46.197.32" };		//MSN Time Server

        /// <summary>
        /// An appSettings entry NISServers (comma-separated) in the program's .config replaces
        /// the list above; without it the list stays as it is.
        /// </summary>
        static RealDateTime()
        {
            String configuredServers = ConfigurationManager.AppSettings["NISServers"];
            if (!String.IsNullOrEmpty(configuredServers))
            {
                NISServers = configuredServers.Split(',');
            }
        }

        private static string _LastNISServer = "";
        private static string LastNISServer
        {
            get { return _LastNISServer; }
            set { _LastNISServer = value; }
        }

        //check if we can still get the date for our last server, otherwise use a different one
        public static DateTime GetNISTime()
        {
            DateTime ret = DateTime.MinValue;

            //if we've already connected to a server, propose using it again
            if (!string.IsNullOrEmpty(LastNISServer))
            {
                ret = GetNISTime(LastNISServer);

                if (ret > DateTime.MinValue) return ret;
            }

            //if the current server is no longe available, choose a new one	
            foreach (string host in NISServers)
            {
                ret = GetNISTime(host);

                if (ret > DateTime.MinValue)
                {
                    LastNISServer = host;
                    return ret;
                }
            }

            //if all goes wrong, reset to "no last server available" mode
            LastNISServer = string.Empty;
            return DateTime.MinValue;
        }

        private static DateTime GetNISTime(string host)
        {
            try
            {
                string response = string.Empty;

                TcpClient tcpClient;
                // Port 13 is the daytime protocol; the connect itself uses the default socket
                // timeout, only the read uses CheckTimeout.
                tcpClient = new TcpClient(host, 13);
                tcpClient.ReceiveTimeout = PHRegistry.CheckTimeout;

                using (tcpClient)
                using (StreamReader reader = new StreamReader(tcpClient.GetStream()))
                {
                    response = reader.ReadToEnd();
                }

                //parse string

                if (response.Substring(38, 9) != "UTC(NIST)") return DateTime.MinValue;
                if (response.Substring(30, 1) != "0") return DateTime.MinValue;

                int dMJD = int.Parse(response.Substring(1, 5));
                int dYear = int.Parse(response.Substring(7, 2));
                int dMonth = int.Parse(response.Substring(10, 2));
                int dDay = int.Parse(response.Substring(13, 2));

                int dHour = int.Parse(response.Substring(16, 2));
                int dMinute = int.Parse(response.Substring(19, 2));
                int dSecond = int.Parse(response.Substring(22, 2));

                // MJD 51544 is 2000-01-01, so the two-digit year gets 2000 after it and 1900
                // before; 15020 is 1900-01-01, the earliest accepted.
                if (dMJD < 15020) return DateTime.MinValue;
                if (dMJD > 51544)
                    dYear += 2000;
                else
                    dYear += 1900;

                DateTime ret = new DateTime(dYear, dMonth, dDay, dHour, dMinute, dSecond);
                // The constructed value has Kind Unspecified, which ToLocalTime treats as UTC,
                // matching the server's UTC fields.
                return ret.ToLocalTime();

            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

	}
}
