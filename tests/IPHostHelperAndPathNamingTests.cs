using System;
using System.Net;
using NUnit.Framework;

namespace PHTest.Tests
{
    [TestFixture]
    public class IPHostHelperAndPathNamingTests
    {
        [Test]
        public void ServerNameFromADataSourceDropsPortShareAndInstance()
        {
            // A port after a colon, a UNC share and a named instance are all cut off. Null gives
            // an empty string rather than an exception.
            Assert.AreEqual("srv", IPHostHelper.GetServerNameFromADataSource("srv:1433"));
            Assert.AreEqual("srv", IPHostHelper.GetServerNameFromADataSource(@"\\srv\share\x"));
            Assert.AreEqual("srv", IPHostHelper.GetServerNameFromADataSource(@"srv\inst"));
            Assert.AreEqual("", IPHostHelper.GetServerNameFromADataSource(null));
        }

        [Test]
        public void HostIsLocalOnlyForThisMachinesAddressesAndName()
        {
            // Any address in this machine's own list counts as local. The name check ignores case.
            Assert.IsTrue(IPHostHelper.IsHostOrIPLocal(IPHostHelper.GetAllLocalIPAddresses()[0]));
            Assert.IsTrue(IPHostHelper.IsHostOrIPLocal(Dns.GetHostName().ToUpper()));
            Assert.IsTrue(IPHostHelper.IsHostOrIPLocal("127.0.0.1"));
            Assert.IsFalse(IPHostHelper.IsHostOrIPLocal("198.51.100.7"));
            Assert.IsFalse(IPHostHelper.IsHostOrIPLocal("other-host"));
            // An empty host throws an exception rather than counting as non-local.
            Assert.Throws<ArgumentException>(() => IPHostHelper.IsHostOrIPLocal(""));
        }

        [Test]
        public void HostResolvesToItsOwnAddressAndPortIsOpenOnlyWhereSomethingListens()
        {
            IPAddress standIn = IPHostHelper.GetIpForHost(TestUrl.sPhoneHomeServer);

            Assert.AreEqual(IPAddress.Loopback, standIn);
            Assert.AreEqual(IPAddress.IPv6Loopback, IPHostHelper.GetIpForHost("ip6-localhost"));
            Assert.IsTrue(IPHostHelper.IsPortOpen(standIn, 80));
            Assert.IsFalse(IPHostHelper.IsPortOpen(standIn, 1));
            // A null address counts as closed rather than throwing.
            Assert.IsFalse(IPHostHelper.IsPortOpen(null, 80));
        }

        [Test]
        public void SlashHelpersAddOrDropOneBackslash()
        {
            Assert.AreEqual(@"dir\", PathNaming.PathEndsWithSlash("dir"));
            Assert.AreEqual(@"dir\", PathNaming.PathEndsWithSlash(@"dir\"));
            Assert.AreEqual("dir", PathNaming.PathEndsWithNoSlash(@"dir\"));
            Assert.AreEqual(@"\dir", PathNaming.PathBeginsWithSlash("dir"));
            Assert.AreEqual("dir", PathNaming.PathBeginsWithNoSlash(@"\dir"));
            // Empty input stays empty and null stays null. No backslash is added to either.
            Assert.AreEqual("", PathNaming.PathEndsWithSlash(""));
            Assert.IsNull(PathNaming.PathBeginsWithSlash(null));
        }

        [Test]
        public void PathValidityRules()
        {
            Assert.IsTrue(PathNaming.PathContainsFile(@"C:\dir\a.txt"));
            // A dot in an earlier directory name does not make the path count as naming a file.
            Assert.IsFalse(PathNaming.PathContainsFile(@"C:\v1.2\dir"));
            Assert.IsTrue(PathNaming.FileNameIsValid("a.txt"));
            Assert.IsFalse(PathNaming.FileNameIsValid(""));
            Assert.IsFalse(PathNaming.FileNameIsValid("a\0b.txt"));
            // A path ending in a file name still passes as a directory path. NUL characters and
            // null fail it.
            Assert.IsTrue(PathNaming.IsDirectoryPathValid("/tmp/a.txt"));
            Assert.IsTrue(PathNaming.IsDirectoryPathValid("/"));
            Assert.IsFalse(PathNaming.IsDirectoryPathValid("/tmp/a\0b"));
            Assert.IsFalse(PathNaming.IsDirectoryPathValid(null));
            Assert.AreEqual("", PathNaming.GetPathRoot(""));
        }
    }
}
