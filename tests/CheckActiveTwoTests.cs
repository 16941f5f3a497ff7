using System;
using NUnit.Framework;
using PhoneHome;

namespace PHTest.Tests
{
    /// <summary>
    /// CheckActiveTwo as the activation dialog uses it; no pin is computed or entered here.
    /// </summary>
    [TestFixture]
    public class CheckActiveTwoTests
    {
        [Test]
        public void BlankProductVersionOrSerialThrows()
        {
            Assert.Throws<ArgumentException>(() => new CheckActiveTwo("", "1.0", "12345"));
            Assert.Throws<ArgumentException>(() => new CheckActiveTwo("Acme", null, "12345"));
            Assert.Throws<ArgumentException>(() => new CheckActiveTwo("Acme", "1.0", ""));
        }

        [Test]
        public void GeneratedKeyIsGroupsOfFourSeparatedByDashes()
        {
            string key = new CheckActiveTwo("Acme", "2.1", "12345").GenerateNewKey();

            Assert.That(key, Does.Match("^([^-]{4}-)+[^-]{1,4}$"));
        }
    }
}
