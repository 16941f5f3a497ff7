/*
 * Offers two kinds of text encryption. The first is a character substitution: a 16-bit linear
 * congruential generator in RandomNumber, seeded from a key, shuffles a character set into a code
 * alphabet, shifts each character by further draws and inserts filler characters. The key itself
 * can be encoded as five characters wrapped around the ciphertext. Every method that reseeds the
 * shared _currentRandomNumber saves and restores it, and decryption works only by repeating
 * encryption's draws in the same order. The second kind hands text to a standard
 * SymmetricAlgorithm chosen by name, with key and IV cut or zero-padded from one string and the
 * output in Base64; binary-string calls go to DataEncryption.
 */
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace PhoneHome.Lib.Tools
{
    public class ObreNixCryptography
    {
        #region Member Variables

        /// <summary>
        /// RandomNumber keeps this within 0 to 65535. Encrypt, Decrypt and GenerateEncryptionCode
        /// set it to a key or seed for a repeatable sequence and put the old value back when done.
        /// </summary>
        private int _currentRandomNumber;
        private Random _randomNumGen;

        #endregion

        #region Constants

        /// <summary>
        /// Alphabet for the encoded key characters; only the positions in it, and its length as a
        /// modulus, are used.
        /// </summary>
        const string KeyEncryptionString = "7:i#t~<Tm*I{cC1-+AygowsP}Zeb,WRp5^k?>QzV_BMF4u3!XH;/)=(8dhEUnD.OJ6%0@G2&rNfqSv\\ja[LxYK$]l9";

        /// <summary>
        /// Character sets for the Code, Filename and Text types. The substitution maps only
        /// characters found in the chosen set and passes every other character through unchanged.
        /// </summary>
        const string ValidCodeCharacters = @"0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        const string ValidFilenameCharacters = "!#$%&'()-0123456789@ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz^_`{}~\u007Fƒ¡¢£¥ª°±²µ·º»¼½¿ÄÅÆÇÉÑÖÜß÷";
        const string ValidTextCharacters = "!#$%&()-0123456789@ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz^_`{}~\u007Fƒ¡¢£¥ª°±²µ·º»¼½¿ÄÅÆÇÉÑÖÜß÷ ;:\",.*/\\<>?|+=";

        /// <summary>
        /// An encoded key has five characters; SplitKeyIndex of them go before the ciphertext and
        /// the rest after it.
        /// </summary>
        const int KeyStringLength = 5;
        const int MaxExtraEncryptionCharacters = 7;
        const int SplitKeyIndex = 4;
        /// <summary>
        /// Length of the noise returned for text too short to carry a key, and also the scale for
        /// the chance of a filler per character.
        /// </summary>
        const int InvalidStringCharacters = 50;

        /// <summary>
        /// Keys are handled as four 4-bit steps, so only 16 bits survive EncryptKey; a step of 0 is
        /// written as 16.
        /// </summary>
        const int EncryptionKeyBitMask = 0xF;
        const int EncryptionKeyShift = 4;
        const int EncryptionKeyMaxUnchangedCount = 10;
        /// <summary>
        /// GenerateEncryptionKey advances the generator five times before taking a key, each draw
        /// scaled by EncryptionKeySeed.
        /// </summary>
        const int EncryptionKeySkipKeys = 5;
        const int EncryptionKeySeed = 32767;

        /// <summary>
        /// Parameters of RandomNumber's generator: multiply, add, keep 16 bits, then divide by
        /// 65536 for a fraction in [0, 1).
        /// </summary>
        const int RandomNumberBitMask = 0xFFFF;
        const int RandomNumberMultiplier = 17405;
        const int RandomNumberExtraValue = 196;
        const float RandomNumberDivisor = 65536.0f;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts the shared generator at a random 16-bit state taken from System.Random.
        /// </summary>
        public ObreNixCryptography()
        {
            _randomNumGen = new Random();
            _currentRandomNumber = _randomNumGen.Next() & RandomNumberBitMask;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Reads the key from the first four characters and the last one and decrypts the rest,
        /// matching the output of EncryptText(string).
        /// </summary>
        public string DecryptText(string encryptedText)
        {
            return (Decrypt(encryptedText, ObreNixTextEncryptionTypes.Text));
        }
        /// <summary>
        /// Decrypts text that carries no key characters, such as output from EncryptText(string,
        /// int), using the given key.
        /// </summary>
        public string DecryptText(string encryptedText, int key)
        {
            return (Decrypt(encryptedText, key, ObreNixTextEncryptionTypes.Text));
        }

        public string EncryptBinaryString(string decryptedText)
        {
            try
            {
                return (DataEncryption.EncryptString(decryptedText));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string DecryptBinaryString(string encryptedText)
        {
            try
            {
                return (DataEncryption.DecryptString(encryptedText));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uses a standard cipher picked by name, derives both key and IV from key, and returns
        /// Base64.
        /// </summary>
        public string EncryptText(string text, string key, string encryptionMode)
        {
            return Convert.ToBase64String(Encrypt(text, key, encryptionMode));
        }

        /// <summary>
        /// Expects Base64 from the matching EncryptText overload with the same key and mode;
        /// FromBase64String throws on other text.
        /// </summary>
        public string DecryptText(string text, string key, string encryptionMode)
        {
            return (Decrypt(Convert.FromBase64String(text), key, encryptionMode));
        }

        public string EncryptText(string text, int key)
        {
            return (Encrypt(text, key, ObreNixTextEncryptionTypes.Text));
        }
        public string EncryptText(string text)
        {
            return (EncryptText(text, false, string.Empty));
        }
        /// <summary>
        /// When EnsureUniqueKey is true and assemblyname is non-empty, the keyed ciphertext is also
        /// passed through SimpleStringBinaryConverter.GetString with that name.
        /// </summary>
        public string EncryptText(string text, bool EnsureUniqueKey, string assemblyname)
        {
            string result = Encrypt(text, ObreNixTextEncryptionTypes.Text);
            if (EnsureUniqueKey && !string.IsNullOrEmpty(assemblyname))
            {
                result = SimpleStringBinaryConverter.GetString(result, assemblyname);
            }
            return result;
        }
        /// <summary>
        /// Each string gets its own key, drawn from the shared generator, and its own embedded key
        /// characters.
        /// </summary>
        public ReadOnlyCollection<string> EncryptText(ReadOnlyCollection<string> text)
        {
            List<string> resultList = new List<string>();
            foreach (string tempString in text)
            {
                resultList.Add(Encrypt(tempString, ObreNixTextEncryptionTypes.Text));
            }
            return (new ReadOnlyCollection<string>(resultList));
        }

        #endregion

        #region Hidden Methods

        /// <summary>
        /// Splits the embedded key from the ciphertext and decrypts the middle part. Text under
        /// five characters gets key -1 and is answered with 50 random characters instead of an
        /// exception.
        /// </summary>
        string Decrypt(string encryptedText, ObreNixTextEncryptionTypes encryptionType)
        {
            try
            {
                StringBuilder decryptedText = new StringBuilder();
                int key = GetEmbeddedKey(encryptedText);

                if (key != -1)
                {
                    int encryptedTextLength = encryptedText.Length;

                    if (encryptedTextLength >= KeyStringLength)
                    {
                        // For a 12-character input, this keeps indexes 4 to 10, the seven
                        // characters between the key parts.
                        string keyEncryptedText = encryptedText.Substring(SplitKeyIndex, (encryptedTextLength - SplitKeyIndex) - 1);
                        decryptedText.Append(Decrypt(keyEncryptedText, key, encryptionType));
                    }
                }
                else
                {
                    for (int index = 0; index < InvalidStringCharacters; index++)
                    {
                        int randomChar = RandomNumber(ValidTextCharacters.Length);
                        decryptedText.Append(ValidTextCharacters[randomChar]);
                    }
                }

                return (decryptedText.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reseeds the shared generator with key and repeats Encrypt's sequence of draws, so each
        /// RandomNumber call here must pair with one there, in order; the argument matters only
        /// where the result is used. The old state is restored before returning.
        /// </summary>
        string Decrypt(string encryptedText, int key, ObreNixTextEncryptionTypes encryptionType)
        {
            try
            {
                string validCharacters;
                // Built before reseeding; GenerateEncryptionCode saves and restores the state
                // itself, so it does not disturb the sequence.
                string encryptionCode = GenerateEncryptionCode(key, encryptionType);

                int previousRandomNumber = _currentRandomNumber;
                _currentRandomNumber = key;

                int index;
                int extraCharacters;
                int encryptedLength;
                int encryptedIndex;
                int encryptedCharsPerCount;
                int encryptedCharacterIndex;

                // Decrypt the text provided.
                StringBuilder decryptedText = new StringBuilder();

                switch (encryptionType)
                {
                    case ObreNixTextEncryptionTypes.Code:
                        {
                            // Code and Filename text carry no fillers, so every character is
                            // decoded.
                            validCharacters = ValidCodeCharacters;

                            extraCharacters = 0;
                            encryptedLength = encryptedText.Length;
                            encryptedCharsPerCount = 0;

                            encryptedIndex = 0;

                            break;
                        }
                    case ObreNixTextEncryptionTypes.Filename:
                        {
                            validCharacters = ValidFilenameCharacters;

                            extraCharacters = 0;
                            encryptedLength = encryptedText.Length;
                            encryptedCharsPerCount = 0;

                            encryptedIndex = 0;

                            break;
                        }
                    default:
                        {
                            validCharacters = ValidTextCharacters;

                            // The first draw after seeding with the same key equals Encrypt's
                            // filler count, so subtracting it gives the original length.
                            extraCharacters = RandomNumber(MaxExtraEncryptionCharacters + 1);
                            encryptedLength = encryptedText.Length - extraCharacters;
                            if (encryptedLength > 0)
                            {
                                // Gives the same chance per character that Encrypt computed,
                                // because the original length is the same.
                                encryptedCharsPerCount = (InvalidStringCharacters * extraCharacters) / encryptedLength;
                            }
                            else
                            {
                                encryptedCharsPerCount = 0;
                            }

                            break;
                        }
                }

                encryptedIndex = 0;
                decryptedText = new StringBuilder();

                bool isFilename = (encryptionType == ObreNixTextEncryptionTypes.Filename);

                while (encryptedLength > 0)
                {
                    // The && short-circuits once all fillers are found, so no roll is drawn after
                    // that, just as in Encrypt.
                    if ((extraCharacters > 0) && (encryptedCharsPerCount >= (RandomNumber(100) + 1)))
                    {
                        // Stands in for Encrypt's draw of the filler's position; only the change
                        // of state matters.
                        RandomNumber(0);
                        encryptedIndex++;

                        extraCharacters--;
                    }

                    // Encrypt copied characters outside the code alphabet without a draw, so none
                    // is drawn for them here either.
                    encryptedCharacterIndex = encryptionCode.IndexOf(encryptedText[encryptedIndex]);
                    if (encryptedCharacterIndex < 0)
                    {
                        decryptedText.Append(encryptedText[encryptedIndex]);
                    }
                    else
                    {
                        // Undoes the forward shift: with an alphabet of 10, index 7 and draw 4
                        // encrypt to position 2, and 2 - 4 - 1 = -3 wraps back to 7.
                        encryptedCharacterIndex = (encryptedCharacterIndex - RandomNumber(validCharacters.Length)) - 1;
                        while (encryptedCharacterIndex < 0)
                        {
                            encryptedCharacterIndex += validCharacters.Length;
                        }
                        decryptedText.Append(validCharacters[encryptedCharacterIndex]);
                    }

                    // In Filename mode, each backslash restarts the generator from the key for the
                    // characters that follow.
                    if (isFilename && (encryptedText[encryptedIndex] == '\\'))
                    {
                        _currentRandomNumber = key;
                    }

                    encryptedIndex++;

                    encryptedLength--;
                }

                _currentRandomNumber = previousRandomNumber;

                return (decryptedText.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Turns each gap between neighbouring key characters, taken modulo the alphabet length,
        /// into a 4-bit step, reading 16 as 0. The first gap lands in the top nibble, so the final
        /// loop reverses the nibble order: gaps 3, 16, 10, 16 give 0x30A0 and then 0x0A03.
        /// </summary>
        int DecryptKey(string encryptedKey)
        {
            try
            {
                int encryptionCodeLength = KeyEncryptionString.Length;

                int sum = 0;
                    
                for (int index = 1; index < encryptedKey.Length; index++)
                {
                    int key = KeyEncryptionString.IndexOf(encryptedKey[index]);
                    int diff = key - KeyEncryptionString.IndexOf(encryptedKey[index - 1]);

                    if (diff < 0)
                    {
                        diff += encryptionCodeLength;
                    }

                    if (diff == EncryptionKeyBitMask + 1)
                    {
                        diff = 0;
                    }

                    sum = (sum << EncryptionKeyShift) + (diff & EncryptionKeyBitMask);
                }

                int revString = 0;
                for (int index = 0; index < 4; index++)
                {
                    revString = (revString << EncryptionKeyShift) | (sum & EncryptionKeyBitMask);
                    sum >>= EncryptionKeyShift;
                }

                return (revString);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns -1 only for text under five characters; otherwise it returns DecryptKey's
        /// result, which is at most 0xFFFF.
        /// </summary>
        int GetEmbeddedKey(string encryptedText)
        {
            int encryptedTextLength = encryptedText.Length;

            int key = -1;

            if (encryptedTextLength >= KeyStringLength)
            {
                string embeddedKey = (encryptedText.Substring(0, SplitKeyIndex) + encryptedText.Substring(encryptedTextLength - 1));
                key = DecryptKey(embeddedKey);
            }

            return (key);
        }

        /// <summary>
        /// Advances the generator five times and takes its 16-bit state as the key. It retries
        /// while the key's code alphabet leaves ten or more characters at the same positions as in
        /// the text set.
        /// </summary>
        int GenerateEncryptionKey()
        {
            int key;

            bool result = false;

            do
            {

                for (int index = 0; index < EncryptionKeySkipKeys; index++)
                {
                    RandomNumber(EncryptionKeySeed);
                }

                key = _currentRandomNumber;
                string firstSystemText = GenerateEncryptionCode(key);
                string secondSystemText = ValidTextCharacters;

                int result2 = 0;

                for (int index = 0; index < firstSystemText.Length; index++)
                {
                    if (firstSystemText[index] == secondSystemText[index])
                    {
                        result2++;
                    }
                }

                result = ((result2 < EncryptionKeyMaxUnchangedCount) && (key != -1));
            }
            while (!result);

            return (key);
        }

        /// <summary>
        /// Draws a key, encrypts with it, and wraps the result in the five key characters, four in
        /// front and one at the end.
        /// </summary>
        string Encrypt(string decryptedText, ObreNixTextEncryptionTypes encryptionType)
        {
            int key = GenerateEncryptionKey();
            string encryptedKey = EncryptKey(key);

            string encryptedValue = Encrypt(decryptedText, key, encryptionType);

            encryptedValue = encryptedKey.Substring(0, SplitKeyIndex) + encryptedValue + encryptedKey.Substring(SplitKeyIndex, encryptedKey.Length - SplitKeyIndex);

            return (encryptedValue);
        }

        /// <summary>
        /// Reseeds with key and draws a filler count of 0 to 7. For each character it may insert a
        /// filler before shifting the character's index by a further draw. Leftover fillers go at
        /// the end, so the output length is the input length plus that count.
        /// </summary>
        string Encrypt(string decryptedText, int key, ObreNixTextEncryptionTypes encryptionType)
        {
            try
            {
                string validCharacters = string.Empty;
                string encryptionCode = string.Empty;

                int randomNumber;
                int extraChars;
                int charsPerChar;

                StringBuilder encryptedText = new StringBuilder();

                encryptionCode = GenerateEncryptionCode(key);

                int previousRandomNumber = _currentRandomNumber;
                _currentRandomNumber = key;

                validCharacters = ValidTextCharacters;

                extraChars = RandomNumber(MaxExtraEncryptionCharacters + 1);

                if (decryptedText.Length > 0)
                {
                    // Chance of a filler per character, in percent: 10 characters with 3 fillers
                    // give 15, so a roll of 1 to 100 inserts a filler when it is 15 or less.
                    charsPerChar = (InvalidStringCharacters * extraChars) / decryptedText.Length;
                }
                else
                {
                    charsPerChar = 0;
                }

                if (decryptedText.Length > 0)
                {
                    for (int index = 0; index < decryptedText.Length; index++)
                    {
                        if ((extraChars > 0) && (charsPerChar >= (RandomNumber(100) + 1)))
                        {
                            // Fillers never use position 0 of the code, because the draw is
                            // shifted by one and capped at the last position.
                            randomNumber = RandomNumber(encryptionCode.Length) + 1;

                            if (randomNumber >= encryptionCode.Length)
                            {
                                randomNumber = encryptionCode.Length - 1;
                            }

                            encryptedText.Append(encryptionCode[randomNumber]);

                            extraChars--;
                        }

                        randomNumber = validCharacters.IndexOf(decryptedText[index]);
                        // Characters outside the text set pass through unchanged and use no draw.
                        if (randomNumber < 0)
                        {
                            encryptedText.Append(decryptedText[index]);
                        }
                        else
                        {
                            // Index i with draw r maps to code position (i + r + 1) mod n, where n
                            // is the code length.
                            randomNumber = (randomNumber + RandomNumber(encryptionCode.Length) + 1) % encryptionCode.Length;
                            encryptedText.Append(encryptionCode[randomNumber]);
                        }
                    }
                }

                // Fillers not placed between characters are appended here, including all of them
                // when the text is empty.
                while (extraChars > 0)
                {
                    randomNumber = RandomNumber(encryptionCode.Length) + 1;

                    if (randomNumber >= encryptionCode.Length)
                    {
                        randomNumber = encryptionCode.Length - 1;
                    }

                    encryptedText.Append(encryptionCode[randomNumber]);

                    extraChars--;
                }

                _currentRandomNumber = previousRandomNumber;

                return (encryptedText.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The first character is at a random position in the key alphabet; each of the four that
        /// follow lies one key nibble further on, low nibble first, with 0 written as 16. Key
        /// 0x0A03 gives steps 3, 16, 10, 16, and bits above the low 16 are ignored.
        /// </summary>
        string EncryptKey(int decryptedKey)
        {
            int index;
            int priorKeyChar;

            StringBuilder resultingKey = new StringBuilder();

            int encryptionCodeLength = KeyEncryptionString.Length;

            priorKeyChar = RandomNumber(encryptionCodeLength);

            resultingKey.Append(KeyEncryptionString[priorKeyChar]);

            for (index = 0; index < KeyStringLength - 1; index++)
            {
                int currentKeyDiff;

                currentKeyDiff = decryptedKey & EncryptionKeyBitMask;
                if (currentKeyDiff == 0)
                {
                    currentKeyDiff = EncryptionKeyBitMask + 1;
                }

                decryptedKey >>= EncryptionKeyShift;

                priorKeyChar = (priorKeyChar + currentKeyDiff) % encryptionCodeLength;

                resultingKey.Append(KeyEncryptionString[priorKeyChar]);
            }

            return (resultingKey.ToString());
        }

        /// <summary>
        /// Advances the 16-bit state, scales its fraction by seed and truncates. From state 1 the
        /// next state is 17601, and seed 10 then gives 2; seed 0 only advances the state.
        /// </summary>
        int RandomNumber(int seed)
        {
            _currentRandomNumber = ((_currentRandomNumber * RandomNumberMultiplier) + RandomNumberExtraValue) & RandomNumberBitMask;
            float randomNumber = _currentRandomNumber / RandomNumberDivisor;

            return (int)decimal.Truncate((decimal)(seed * randomNumber));
        }

        string GenerateEncryptionCode(int seed)
        {
            return (GenerateEncryptionCode(seed, ObreNixTextEncryptionTypes.Text));
        }
        /// <summary>
        /// Seeds the generator and draws characters without replacement from the chosen set, so the
        /// same seed and type always give the same permutation. The previous state is restored
        /// afterwards.
        /// </summary>
        string GenerateEncryptionCode(int seed, ObreNixTextEncryptionTypes encryptionType)
        {
            try
            {
                StringBuilder encryptionCode = new StringBuilder();
                StringBuilder validCharacters = new StringBuilder();

                switch (encryptionType)
                {
                    case ObreNixTextEncryptionTypes.Code:
                        {
                            validCharacters.Append(ValidCodeCharacters);

                            break;
                        }
                    case ObreNixTextEncryptionTypes.Filename:
                        {
                            validCharacters.Append(ValidFilenameCharacters);

                            break;
                        }
                    default:
                        {
                            validCharacters.Append(ValidTextCharacters);

                            break;
                        }
                }

                int previousRandomNumber = _currentRandomNumber;
                _currentRandomNumber = seed;

                int charSelected;

                while (validCharacters.Length > 0)
                {
                    charSelected = RandomNumber(validCharacters.Length);
                    encryptionCode.Append(validCharacters[charSelected]);
                    validCharacters.Remove(charSelected, 1);
                }

                _currentRandomNumber = previousRandomNumber;

                return (encryptionCode.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 and encrypts it through a CryptoStream into memory.
        /// </summary>
        byte[] Encrypt(string text, string key, string encryptionMode)
        {
            //setup
            SymmetricAlgorithm sa = GetEncryptionProviderObject(encryptionMode);
            byte[] txt = System.Text.Encoding.UTF8.GetBytes(text);
            MemoryStream ms = new MemoryStream();

            //key me up
            sa.Key = GetLegalKey(key, encryptionMode, sa);
            sa.IV = GetLegalVectorSize(key, encryptionMode, sa);

            //encrypt
            ICryptoTransform encrypt = sa.CreateEncryptor();
            CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write);

            //write out encrypted content into MemoryStream
            cs.Write(txt, 0, txt.Length);
            // Writes the final padded block; ToArray still returns the bytes after Close.
            cs.FlushFinalBlock();
            cs.Close();

            return ms.ToArray();
        }

        /// <summary>
        /// Disposing the reader also closes the CryptoStream and the memory stream. The text is
        /// read as UTF-8 unless the data starts with a different byte order mark.
        /// </summary>
        string Decrypt(byte[] ciphertext, string key, string encryptionMode)
        {
            //setup
            SymmetricAlgorithm sa = GetEncryptionProviderObject(encryptionMode);
            MemoryStream ms = new MemoryStream(ciphertext, 0, ciphertext.Length);

            //key me up
            sa.Key = GetLegalKey(key, encryptionMode, sa);
            sa.IV = GetLegalVectorSize(key, encryptionMode, sa);

            //decrypt
            ICryptoTransform decrypt = sa.CreateDecryptor();
            CryptoStream cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Read);
            using (sa)
            using (decrypt)
            using (StreamReader sr = new StreamReader(cs))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Mode names must match exactly, including case; an unknown or null mode falls back to
        /// Rijndael.
        /// </summary>
        SymmetricAlgorithm GetEncryptionProviderObject(string encryptionMode)
        {
            //setup
            SymmetricAlgorithm sa = null;

            switch (encryptionMode)
            {
                case "DES":
                    sa = new DESCryptoServiceProvider();
                    break;
                case "RC2":
                    sa = new RC2CryptoServiceProvider();
                    break;
                case "Rijndael":
                    sa = new RijndaelManaged();
                    break;
                case "TripleDES":
                    sa = new TripleDESCryptoServiceProvider();
                    break;
                default:
                    sa = new RijndaelManaged();
                    break;
            }

            return sa;
        }

        /// <summary>
        /// Cuts the string to at most 8, 16 or 32 characters depending on mode, takes its ASCII
        /// bytes, and pads with zero bytes up to the next size the algorithm accepts. For Rijndael,
        /// a six-character key becomes 16 bytes and an empty one becomes 16 zero bytes.
        /// </summary>
        byte[] GetLegalKey(string Key, string encryptionMode, SymmetricAlgorithm sa)
        {
            //return legal keysizes for requested algorithm
            string tempKey = Key;
            switch (encryptionMode)
            {
                case "DES":
                case "RC2":
                    if (Key.Length > 8)
                    {
                        tempKey = Key.Substring(0, 8);
                    }
                    break;
                case "TripleDES":
                    if (Key.Length > 16)
                    {
                        tempKey = Key.Substring(0, 16);
                    }
                    break;
                case "Rijndael":
                default:
                    if (Key.Length > 32)
                    {
                        tempKey = Key.Substring(0, 32);
                    }
                    break;
            }

            //a shorter key is padded with zeros up to the next legal size
            byte[] legalKey = System.Text.Encoding.ASCII.GetBytes(tempKey);
            int legalLength = legalKey.Length;
            while (!sa.ValidKeySize(legalLength * 8))
            {
                legalLength++;
            }
            Array.Resize(ref legalKey, legalLength);
            return legalKey;
        }

        /// <summary>
        /// Uses the leading characters of the same key string as the IV, cut or zero-padded to the
        /// block size: eight bytes for DES, RC2 and TripleDES, and sixteen for the default Rijndael
        /// block.
        /// </summary>
        byte[] GetLegalVectorSize(string Key, string encryptionMode, SymmetricAlgorithm sa)
        {
            //return same legal keysizes as iv
            string tempKey = Key;
            switch (encryptionMode)
            {
                case "DES":
                case "RC2":
                    if (Key.Length > 8)
                    {
                        tempKey = Key.Substring(0, 8);
                    }
                    break;
                case "TripleDES":
                    if (Key.Length > 8)
                    {
                        tempKey = Key.Substring(0, 8);
                    }
                    break;
                case "Rijndael":
                default:
                    if (Key.Length > 16)
                    {
                        tempKey = Key.Substring(0, 16);
                    }
                    break;
            }

            //a shorter vector is padded with zeros up to the block size
            byte[] legalVector = System.Text.Encoding.ASCII.GetBytes(tempKey);
            Array.Resize(ref legalVector, sa.BlockSize / 8);
            return legalVector;
        }
        #endregion
    }
}
