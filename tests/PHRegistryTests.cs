/*
 * Checks PHRegistry's accepted timeout range, and checks that timeouts written by Save come back
 * when the static initializer runs again.
 */
using NUnit.Framework;

namespace PHTest.Tests
{
    [TestFixture]
    public class PHRegistryTests
    {
        /// <summary>
        /// Runs PHRegistry's start-up read again, as the next start of the program would.
        /// </summary>
        public static void ReadAsANewStart()
        {
            // Invoking the type initializer through reflection reruns the static constructor on
            // the already loaded type, which imitates a restart without a new process.
            typeof(PHRegistry).TypeInitializer.Invoke(null, null);
        }

        [Test]
        public void ValidRangeIs6500To180000()
        {
            // Both bounds are inclusive: 6500 and 180000 pass, while one below and one above fail.
            Assert.IsFalse(PHRegistry.IsValidValue(6499));
            Assert.IsTrue(PHRegistry.IsValidValue(6500));
            Assert.IsTrue(PHRegistry.IsValidValue(180000));
            Assert.IsFalse(PHRegistry.IsValidValue(180001));
        }

        [Test]
        public void SavedTimeoutsAreReadBackOnTheNextStart()
        {
            PHRegistry.CheckTimeout = 12345;
            PHRegistry.CallTimeout = 54321;
            Assert.IsTrue(PHRegistry.Save());

            // Zeroing both values proves that the values asserted later come from the reread, not
            // from the assignments above.
            PHRegistry.CheckTimeout = 0;
            PHRegistry.CallTimeout = 0;
            ReadAsANewStart();

            Assert.AreEqual(12345, PHRegistry.CheckTimeout);
            Assert.AreEqual(54321, PHRegistry.CallTimeout);
        }
    }
}
