/*
 * Builds and reads an activation key that packs the current UTC date, a product initial, the major
 * version and a serial number into dash-grouped text. GenerateNewKey runs MakeKey, EncodeShuffle
 * and MakeIntoDashSeperatedString in turn and stores the result, while IsValidEncKey and
 * RetrieveValues run the chain backwards through MakeIntoDashUnseperatedString, DecodeShuffle and
 * UnmakeKey. GeneraledPiM turns digit sums of the stored key and of a fresh plain key, plus the
 * UTC hour, into a five-digit code. Z, Y and X mark the field borders, and no substitution
 * produces or alters L, M, X, Y or Z, so UnmakeKey can still find them after decoding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PhoneHome
{
    class CheckActiveTwo
    {
        internal string ProductName = string.Empty;
        internal string ProductVersion = string.Empty;
        internal string SerialNumber = string.Empty;

        /// <summary>
        /// Empty until a key is generated or passed to the second constructor; GeneraledPiM
        /// generates one first when it is empty.
        /// </summary>
        string _LastGeneratedKey = string.Empty;
        internal CheckActiveTwo(string ProductName, string ProductVersion, string SerialNumber)
        {
            if ((!string.IsNullOrEmpty(ProductName)) && (!string.IsNullOrEmpty(ProductVersion)) && (!string.IsNullOrEmpty(SerialNumber)))
            {
                this.ProductName = ProductName;
                this.ProductVersion = ProductVersion;
                this.SerialNumber = SerialNumber;
            }
            else
            {
                throw new ArgumentException("ProductName, ProductVersion, and SerialNumber can't be blank");
            }
        }
        /// <summary>
        /// The key is kept only if it decodes through UnmakeKey, otherwise ArgumentException is
        /// thrown. The three value fields stay empty until RetrieveValues fills them, and MakeKey,
        /// which takes ProductName's first character, throws until then.
        /// </summary>
        internal CheckActiveTwo(string strEncGeneratedString)
        {
            if (IsValidEncKey(strEncGeneratedString))
            {
                _LastGeneratedKey = strEncGeneratedString;
            }
            else
            {
                throw new ArgumentException("Not a valid Enc String");
            }
        }

        #region Static Public Methods
        /// <summary>
        /// Adds up the decimal digits and ignores every other character, so "12-A3" gives 1 + 2 + 3
        /// = 6; null or empty gives 0.
        /// </summary>
        internal static int PerformChecksum(string strAboutToBeChecksummed)
        {
            if (!string.IsNullOrEmpty(strAboutToBeChecksummed))
            {
                int thisChecksumSum = 0;
                for (int charIndex = 0; charIndex < strAboutToBeChecksummed.Length; charIndex++)
                {
                    if (char.IsDigit(strAboutToBeChecksummed[charIndex]))
                    {
                        thisChecksumSum += int.Parse(strAboutToBeChecksummed[charIndex].ToString());
                    }
                }
                return (thisChecksumSum);
            }
            else
            {
                return (0);
            }
        }
        /// <summary>
        /// Puts a dash before every index that is a nonzero multiple of the step: "ABCDEFGHIJ" with
        /// 4 gives "ABCD-EFGH-IJ". A step of 0 throws DivideByZeroException for any string of two
        /// or more characters.
        /// </summary>
        internal static string MakeIntoDashSeperatedString(string strAboutToBeDashed, int DashEveryNthCharacter)
        {
            if (!string.IsNullOrEmpty(strAboutToBeDashed))
            {
                StringBuilder sbStringAboutToBeDashed = new StringBuilder();
                for (int charIndex = 0; charIndex < strAboutToBeDashed.Length; charIndex++)
                {
                    if ((charIndex != 0) && (charIndex % DashEveryNthCharacter == 0))
                    {
                        sbStringAboutToBeDashed.Append("-");
                    }
                    sbStringAboutToBeDashed.Append(strAboutToBeDashed[charIndex]);
                }
                return (sbStringAboutToBeDashed.ToString());
            }
            else
            {
                return (string.Empty);
            }
        }
        internal static string MakeIntoDashUnseperatedString(string strAboutToBeUndashed)
        {
            if (!string.IsNullOrEmpty(strAboutToBeUndashed))
            {
                return (strAboutToBeUndashed.Replace("-", ""));
            }
            else
            {
                return (string.Empty);
            }
        }
        #endregion

        #region Member Methods
        /// <summary>
        /// EncodeShuffle picks a new random step on each call, so the same values on the same day
        /// can give different keys; the newest one replaces the stored key.
        /// </summary>
        internal string GenerateNewKey()
        {
            string strAboutToBeEncoded = MakeKey();
            string strEncodedString = EncodeShuffle(strAboutToBeEncoded);
            _LastGeneratedKey = MakeIntoDashSeperatedString(strEncodedString, 4);
            return _LastGeneratedKey;
        }

        internal string GeneraledPiM()
        {
            if (!string.IsNullOrEmpty(_LastGeneratedKey))
            {
                // ResultSum comes from a plain key rebuilt for the current UTC date, and CheckSum
                // from the stored dashed and scrambled key, including the step digit that
                // EncodeShuffle appended.
                int ResultSum = PerformChecksum(MakeKey());
                int CheckSum = PerformChecksum(_LastGeneratedKey);
                string forN = ResultSum.ToString() + CheckSum.ToString();
                // The two sums are joined as text and forced to four characters: 45 and 3 give
                // "453", which is padded with 7s to "4537"; longer text is cut to its first four
                // characters.
                if (forN.Length < 4)
                {
                    StringBuilder sbFortify = new StringBuilder(forN);
                    for (int padIndex = (4 - forN.Length); padIndex > 0; padIndex--)
                    {
                        sbFortify.Append("7");
                    }
                    forN = sbFortify.ToString();
                }
                forN = forN.Substring(0, 4);
                int hour = DateTime.Now.ToUniversalTime().Hour;
                // UTC hours 0 to 6 map to 3 to 9, and hours 7 to 23 map to 5 to 21, so the value
                // is never negative.
                hour = (hour <= 6) ? hour + 3 : hour - 2;
                // Hours below 10 get a leading 8 instead of 0, so the text always has two
                // characters: 7 becomes "87" and 12 stays "12".
                string padded = string.Format("{0}", ((hour < 10) ? "8" + hour.ToString() : hour.ToString()));
                // Interleaves the hour's second digit, forN's second character, the hour's first
                // digit and forN's fourth character; hour "12" and forN "4537" give "2517".
                string CheckSumData = padded[1] + forN[1].ToString() + padded[0] + forN[3].ToString();
                int CheckSumConfirm = PerformChecksum(CheckSumData);
                // Appends the last digit of the digit sum: "2517" sums to 15, so the result is
                // "25175".
                string LastDigit = CheckSumConfirm.ToString()[CheckSumConfirm.ToString().Length - 1].ToString();
                return CheckSumData + LastDigit;
            }
            else
            {
                GenerateNewKey();
                return (GeneraledPiM());
            }
        }

        /// <summary>
        /// Decodes the stored key and, on success, copies the product name, version and serial into
        /// the instance fields and returns true. With no stored key, the outputs keep their empty
        /// defaults and the method returns false.
        /// </summary>
        internal bool RetrieveValues(out DateTime dtStamp, out string ProductName, out string ProductVersion, out string SerialNumber)
        {
            dtStamp = DateTime.MinValue;
            ProductName = string.Empty;
            ProductVersion = string.Empty;
            SerialNumber = string.Empty;
            if (!string.IsNullOrEmpty(_LastGeneratedKey))
            {
                string UnDashed = MakeIntoDashUnseperatedString(_LastGeneratedKey);
                string DeString = DecodeShuffle(UnDashed);
                // When UnmakeKey fails, the outputs can still hold whatever it assigned before the
                // failing check, such as the date.
                if (UnmakeKey(DeString, out dtStamp, out  ProductName, out  ProductVersion, out  SerialNumber))
                {
                    this.ProductName = ProductName;
                    this.ProductVersion = ProductVersion;
                    this.SerialNumber = SerialNumber;
                    return (true);
                }
            }
            return (false);
        }
        #endregion

        #region Internal Methods
        bool ContainsOnlyDigits(string strToCheckForDigits)
        {
            if (!string.IsNullOrEmpty(strToCheckForDigits))
            {
                bool IsOnlyDigits = true;
                for (int charIndex = 0; charIndex < strToCheckForDigits.Length; charIndex++)
                {
                    if (!char.IsDigit(strToCheckForDigits[charIndex]))
                    {
                        IsOnlyDigits = false;
                        break;
                    }
                }
                return (IsOnlyDigits);
            }
            return (false);
        }
        /// <summary>
        /// Runs the same decode chain as RetrieveValues but throws away the values. A null or empty
        /// input decodes to an empty string, which UnmakeKey rejects.
        /// </summary>
        bool IsValidEncKey(string strEncGeneratedString)
        {
            bool IsValid = false;
            string UnDashed = MakeIntoDashUnseperatedString(strEncGeneratedString);
            DateTime dtStamp;
            string ProductName;
            string ProductVersion;
            string SerialNumber;
            if (UnmakeKey(DecodeShuffle(UnDashed), out dtStamp, out  ProductName, out  ProductVersion, out  SerialNumber))
            {
                IsValid = true;
            }
            return (IsValid);
        }
        /// <summary>
        /// Lays out the two-digit UTC month and day, the year, then Z, ProductName's first
        /// character, Y, the version text before its first dot, X and the serial. Month 3, day 7, a
        /// name starting with L, version "2.5" and serial "12345" give "0307", then the year, then
        /// "ZLY2X12345".
        /// </summary>
        string MakeKey()
        {
            DateTime dtUniv = DateTime.Now.ToUniversalTime();
            string strMonth = (dtUniv.Month > 9) ? string.Format("{0}", dtUniv.Month) : string.Format("0{0}", dtUniv.Month);
            string strDay = (dtUniv.Day > 9) ? string.Format("{0}", dtUniv.Day) : string.Format("0{0}", dtUniv.Day);
            string strYear = dtUniv.Year.ToString();
            string strTemp = string.Format("{0}{1}{2}", strMonth, strDay, strYear);
            string strJustProductInitial = ProductName.Substring(0, 1);
            string strToBeEncoded = strTemp + "Z" + strJustProductInitial + "Y" + ProductVersion.Split('.')[0] + "X" + SerialNumber; ;
            return (strToBeEncoded);
        }

        /// <summary>
        /// Splits a decoded key at the first Z, Y and X. Returns true only if the date parses, the
        /// initial is L or M, and both the version and the serial are non-empty digit strings. Any
        /// exception from Substring or ParseExact is caught and gives false.
        /// </summary>
        bool UnmakeKey(string strAboutToBeUnkeyed, out DateTime dtStamp, out string ProductName, out string ProductVersion, out string SerialNumber)
        {
            dtStamp = DateTime.MinValue;
            ProductName = "";
            ProductVersion = "";
            SerialNumber = "";
            try
            {
                if (!string.IsNullOrEmpty(strAboutToBeUnkeyed))
                {
                    int ZIndex = strAboutToBeUnkeyed.IndexOf("Z");
                    int YIndex = strAboutToBeUnkeyed.IndexOf("Y");
                    int XIndex = strAboutToBeUnkeyed.IndexOf("X");
                    if ((ZIndex != -1) && (YIndex != -1) && (XIndex != -1))
                    {
                        // The text before Z must be a two-digit month, a two-digit day and the
                        // year. A prefix under four characters makes Substring throw, and a bad
                        // year makes ParseExact throw.
                        string Date1 = strAboutToBeUnkeyed.Substring(0, ZIndex);
                        Date1 = string.Format("{0}/{1}/{2}", Date1.Substring(0, 2), Date1.Substring(2, 2), Date1.Substring(4));
                        dtStamp = DateTime.ParseExact(Date1, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                        string ProdChar1 = strAboutToBeUnkeyed.Substring(ZIndex + 1, 1);
                        switch (ProdChar1)
                        {
                            case "L":
                                ProductName = "Welnenix";
                                break;
                            case "M":
                                ProductName = "Quadero";
                                break;
                            default:
                                return (false);
                        }
                        // Takes the text strictly between Y and X. If X comes before Y, the length
                        // is negative, Substring throws and the key is rejected.
                        string ProdVer = strAboutToBeUnkeyed.Substring(YIndex + 1, (XIndex - YIndex) - 1);
                        if ((!string.IsNullOrEmpty(ProdVer)) && (ContainsOnlyDigits(ProdVer)))
                        {
                            ProductVersion = ProdVer;
                        }
                        else
                        {
                            return (false);
                        }
                        SerialNumber = strAboutToBeUnkeyed.Substring(XIndex + 1);
                        return ((!string.IsNullOrEmpty(SerialNumber)) && (ContainsOnlyDigits(SerialNumber)));
                    }
                }
            }
            catch (Exception)
            {
            }
            return (false);
        }

        /// <summary>
        /// Scrambles the plain key in five passes and appends the random step as a final digit,
        /// which DecodeShuffle reads back. Digit substitutions use a 21-letter alphabet that lacks
        /// L, M, X, Y and Z. Null or empty input gives an empty string.
        /// </summary>
        string EncodeShuffle(string strAboutToBeEncodeShuffled)
        {
            if (!string.IsNullOrEmpty(strAboutToBeEncodeShuffled))
            {
                List<char> charList = new List<char>(strAboutToBeEncodeShuffled);
                int charListCount = charList.Count;
                int charIndex;
                // A digit at every third index, starting at 0, becomes the alphabet letter at that
                // digit's position, so 7 becomes H.
                for (charIndex = 0; charIndex < charListCount; charIndex += 3)
                {
                    char strChar = charList[charIndex];
                    if (char.IsDigit(strChar))
                    {
                        int strNum = int.Parse(strChar.ToString());
                        charList[charIndex] = "ABCDEFGHIJKNOPQRSTUVW"[strNum];
                    }
                }
                // A digit still left at every fourth index becomes the letter ten places further
                // on, so 4 becomes Q. Indexes such as 0 and 12 were already handled by the
                // previous pass.
                for (charIndex = 0; charIndex < charListCount; charIndex += 4)
                {
                    char strChar = charList[charIndex];
                    if (char.IsDigit(strChar))
                    {
                        int strNum = int.Parse(strChar.ToString());
                        charList[charIndex] = "ABCDEFGHIJKNOPQRSTUVW"[strNum + 10];
                    }
                }
                Random rnd = new Random();
                // The step is 1 to 8, because Next excludes its upper bound, so it always fits in
                // the single digit appended at the end.
                int RandomSkip = rnd.Next(1, 9);
                // Letters other than L, M, X, Y and Z at even indexes move forward by the step and
                // wrap at 21, so C with step 5 becomes H and V becomes D.
                for (charIndex = 0; charIndex < charListCount; charIndex += 2)
                {
                    char strChar = charList[charIndex];
                    if (char.IsLetter(strChar) && (!"LMXYZ".Contains(strChar.ToString())))
                    {
                        int strPlace = "ABCDEFGHIJKNOPQRSTUVW".IndexOf(strChar) + RandomSkip;
                        int strPlaceCircular = strPlace % 21;
                        charList[charIndex] = "ABCDEFGHIJKNOPQRSTUVW"[strPlaceCircular];
                    }
                }
                // Starting at 0 and stepping by the random step, swaps each index with its mirror
                // from the end when both hold letters other than L, M, X, Y and Z, so the markers
                // never move in this pass.
                for (charIndex = 0; charIndex < charListCount;)
                {
                    char strChar = charList[charIndex];
                    int otherplace = charListCount - charIndex - 1;
                    char strInvChar = charList[otherplace];
                    if (char.IsLetter(strChar) && (!"LMXYZ".Contains(strChar.ToString())) && char.IsLetter(strInvChar) && (!"LMXYZ".Contains(strInvChar.ToString())))
                    {
                        charList[charIndex] = strInvChar;
                        charList[otherplace] = strChar;
                    }
                    charIndex += RandomSkip;
                }
                for (int halfStringIndex = 0; halfStringIndex < (charListCount / 2); halfStringIndex++)
                {
                    char strChar = charList[halfStringIndex];
                    char strInvChar = charList[charListCount - 1 - halfStringIndex];
                    charList[halfStringIndex] = strInvChar;
                    charList[charListCount - 1 - halfStringIndex] = strChar;
                }
                charList.Add(char.Parse(RandomSkip.ToString()));
                return new string(charList.ToArray());
            }
            else
            {
                return (string.Empty);
            }
        }
        /// <summary>
        /// Reads the step from the last character, drops it, and walks the encoding passes
        /// backwards: the reversal, the mirror swaps with the same stride, the backward shift on
        /// even indexes, then letters at every fourth and every third index back to digits. Empty
        /// input, or a last character that is not a digit, gives an empty string because the
        /// exception from int.Parse is caught.
        /// </summary>
        string DecodeShuffle(string strAboutToBeDecodeShuffled)
        {
            try
            {
                if (!string.IsNullOrEmpty(strAboutToBeDecodeShuffled))
                {
                    List<char> charList = new List<char>(strAboutToBeDecodeShuffled);
                    char RandomSkip = charList[charList.Count - 1];
                    charList.RemoveAt(charList.Count - 1);
                    int charListCount = charList.Count;
                    int RandomSkipValue = int.Parse(RandomSkip.ToString());
                    for (int halfStringIndex = 0; halfStringIndex < (charListCount / 2); halfStringIndex++)
                    {
                        char strChar = charList[halfStringIndex];
                        char strInvChar = charList[charListCount - 1 - halfStringIndex];
                        charList[halfStringIndex] = strInvChar;
                        charList[charListCount - 1 - halfStringIndex] = strChar;
                    }
                    for (int charIndex = 0; charIndex < charListCount;)
                    {
                        char strChar = charList[charIndex];
                        int otherplace = charListCount - charIndex - 1;
                        char strInvChar = charList[otherplace];
                        if (char.IsLetter(strChar) && (!"LMXYZ".Contains(strChar.ToString())) && char.IsLetter(strInvChar) && (!"LMXYZ".Contains(strInvChar.ToString())))
                        {
                            charList[charIndex] = strInvChar;
                            charList[otherplace] = strChar;
                        }
                        charIndex += RandomSkipValue;
                    }
                    for (int charIndex = 0; charIndex < charListCount; charIndex += 2)
                    {
                        char strChar = charList[charIndex];
                        if (char.IsLetter(strChar) && (!"LMXYZ".Contains(strChar.ToString())))
                        {
                            int strPlace = "ABCDEFGHIJKNOPQRSTUVW".IndexOf(strChar) - RandomSkipValue;
                            // A negative position wraps by adding 21, so D shifted back by 5 gives
                            // -2, then 19, which is V.
                            int strPlaceCircular = (strPlace < 0) ? 21 + strPlace : strPlace;
                            charList[charIndex] = "ABCDEFGHIJKNOPQRSTUVW"[strPlaceCircular];
                        }
                    }

                    for (int charIndex = 0; charIndex < charListCount; charIndex += 4)
                    {
                        char strChar = charList[charIndex];
                        if (char.IsLetter(strChar) && (!"LMXYZ".Contains(strChar.ToString())))
                        {
                            int charPlaceInList = "ABCDEFGHIJKNOPQRSTUVW".IndexOf(strChar);
                            if (charPlaceInList >= 10)
                            {
                                charPlaceInList -= 10;
                                if ((charPlaceInList >= 0) && (charPlaceInList <= 9))
                                {
                                    charList[charIndex] = char.Parse(charPlaceInList.ToString());
                                }
                            }
                        }
                    }
                    // Letters A to J at every third index become digits 0 to 9; the markers and
                    // letters further along the alphabet are left alone.
                    for (int charIndex = 0; charIndex < charListCount; charIndex += 3)
                    {
                        char strChar = charList[charIndex];
                        if (char.IsLetter(strChar))
                        {
                            int charPlaceInList = "ABCDEFGHIJKNOPQRSTUVW".IndexOf(strChar);
                            if ((charPlaceInList >= 0) && (charPlaceInList <= 9))
                            {
                                charList[charIndex] = char.Parse(charPlaceInList.ToString());
                            }
                        }
                    }
                    return new string(charList.ToArray());
                }
            }
            catch (Exception )
            {
            }
            return (string.Empty);
        }
        #endregion

    }
}
