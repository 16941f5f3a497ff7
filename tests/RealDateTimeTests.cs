/*
 * Checks RealDateTime's NIST and Navy time lookups. Each must return a time within a minute of the
 * local clock, and each must return DateTime.MinValue when no server answers. The second test
 * swaps private static fields through reflection and restores two of them in finally, so later
 * tests see the original server list and URL.
 */
using System;
using System.Reflection;
using NUnit.Framework;

namespace PHTest.Tests
{
    /// <summary>
    /// Against the time stand-ins; App.config points the NIST list at this machine.
    /// </summary>
    [TestFixture]
    public class RealDateTimeTests
    {
        private static FieldInfo Private(string fieldName)
        {
            // Only non-public static fields are found. A wrong name returns null, and the GetValue
            // or SetValue call on it would then throw NullReferenceException.
            return typeof(RealDateTime).GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Static);
        }

        [Test]
        public void NISTAndNavyTimesAreWithinAMinuteOfTheClock()
        {
            // Both lookups depend on reaching a server, so the test compares them with
            // DateTime.Now using a one-minute tolerance rather than an exact match.
            Assert.That(RealDateTime.GetNISTime(), Is.EqualTo(DateTime.Now).Within(TimeSpan.FromMinutes(1)));
            Assert.That(RealDateTime.GetNavyTime(), Is.EqualTo(DateTime.Now).Within(TimeSpan.FromMinutes(1)));
        }

        [Test]
        public void MinValueWhereNothingAnswers()
        {
            // The original values are read before being overwritten, so the finally block can put
            // them back.
            object servers = Private("NISServers").GetValue(null);
            object navyUrl = Private("NAVY_TIME_SERVER_GOV_WEB_URL").GetValue(null);
            // Nothing listens on port 13 of 127.0.0.2 nor on port 1 of 127.0.0.1.
            Private("NISServers").SetValue(null, new string[] { "127.0.0.2" });
            Private("_LastNISServer").SetValue(null, "");
            Private("NAVY_TIME_SERVER_GOV_WEB_URL").SetValue(null, "http://127.0.0.1:1/cgi-bin/time.pl?n=");
            try
            {
                // A lookup that finds no server is expected to return DateTime.MinValue rather
                // than throw.
                Assert.AreEqual(DateTime.MinValue, RealDateTime.GetNISTime());
                Assert.AreEqual(DateTime.MinValue, RealDateTime.GetNavyTime());
            }
            finally
            {
                Private("NISServers").SetValue(null, servers);
                Private("NAVY_TIME_SERVER_GOV_WEB_URL").SetValue(null, navyUrl);
            }
        }
    }
}
