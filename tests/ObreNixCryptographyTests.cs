/*
 * Checks that ObreNixCryptography's encrypt and decrypt pairs give back the original text in
 * several ways: with the embedded key, with a numeric key, as a binary string, in a named
 * symmetric mode with a password, and when the ciphertext is tied to an assembly name. Each test
 * encrypts, asserts that the result differs from the input, then decrypts with the matching call.
 * One instance is shared by every test.
 */
using NUnit.Framework;
using PhoneHome.Lib.Tools;

namespace PHTest.Tests
{
    [TestFixture]
    public class ObreNixCryptographyTests
    {
        /// <summary>
        /// Mixes a version number, punctuation, a hash sign and digits, so a round trip covers more
        /// than plain letters.
        /// </summary>
        private const string PlainText = "Acme 2.1, serial #12345: ok?";

        private readonly ObreNixCryptography _Cryptography = new ObreNixCryptography();

        [Test]
        public void TextRoundTripsWithTheEmbeddedKeyAndWithAGivenKey()
        {
            string embedded = _Cryptography.EncryptText(PlainText);
            // 4242 is an explicit key, and the matching decrypt call below must pass the same
            // number to get the text back.
            string withKey = _Cryptography.EncryptText(PlainText, 4242);

            Assert.AreNotEqual(PlainText, embedded);
            Assert.AreEqual(PlainText, _Cryptography.DecryptText(embedded));
            Assert.AreNotEqual(PlainText, withKey);
            Assert.AreEqual(PlainText, _Cryptography.DecryptText(withKey, 4242));
        }

        [Test]
        public void BinaryStringRoundTrips()
        {
            string encrypted = _Cryptography.EncryptBinaryString(PlainText);

            Assert.AreNotEqual(PlainText, encrypted);
            Assert.AreEqual(PlainText, _Cryptography.DecryptBinaryString(encrypted));
        }

        [Test]
        public void SymmetricModeRoundTrips()
        {
            string encrypted = _Cryptography.EncryptText(PlainText, "0123456789abcdef", "TripleDES");

            Assert.AreNotEqual(PlainText, encrypted);
            Assert.AreEqual(PlainText, _Cryptography.DecryptText(encrypted, "0123456789abcdef", "TripleDES"));
        }

        [Test]
        public void SymmetricModeTakesAShortPasswordAndAccentedText()
        {
            // Uses a six-character password and non-ASCII letters, and only asserts the round
            // trip, so it fails if either one is mishandled.
            string encrypted = _Cryptography.EncryptText("Café Über", "secret", "Rijndael");

            Assert.AreEqual("Café Über", _Cryptography.DecryptText(encrypted, "secret", "Rijndael"));
        }

        [Test]
        public void TextTooShortForAnEmbeddedKeyDecryptsToFiftyOtherCharacters()
        {
            // Four characters are too few to hold the embedded key, and the test expects a
            // 50-character result rather than an exception or the input unchanged.
            string decrypted = _Cryptography.DecryptText("abcd");

            Assert.AreEqual(50, decrypted.Length);
            Assert.AreNotEqual("abcd", decrypted);
        }

        [Test]
        public void EnsureUniqueKeyTiesTheTextToTheAssemblyName()
        {
            // With true and "First.dll", plain DecryptText must not restore the text. Running
            // SimpleStringBinaryConverter.GetString with the same name first does restore it, and
            // a different name does not.
            string unique = _Cryptography.EncryptText(PlainText, true, "First.dll");

            Assert.AreNotEqual(PlainText, _Cryptography.DecryptText(unique));
            Assert.AreEqual(PlainText, _Cryptography.DecryptText(SimpleStringBinaryConverter.GetString(unique, "First.dll")));
            Assert.AreNotEqual(PlainText, _Cryptography.DecryptText(SimpleStringBinaryConverter.GetString(unique, "Second.dll")));
        }
    }
}
