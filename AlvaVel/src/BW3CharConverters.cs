/*
 * Rewrites text between garbled character sequences and the German umlauts, ß, § and the
 * apostrophe, and parses decimal strings that may use either '.' or ',' as the separator, whatever
 * the current culture.
 */
using System;
using System.Text.RegularExpressions;

namespace AlvaVel
{
    public class BW3CharConverters
    {
        public string ConverterToUTF8(string CRequester)
        {
            // The patterns contain no regex metacharacters, so each call is a plain literal
            // replace, applied in the order listed.
            CRequester = Regex.Replace(CRequester, "Ã„", "Ä");
            CRequester = Regex.Replace(CRequester, "Ã–", "Ö");
            CRequester = Regex.Replace(CRequester, "Ãœ", "Ü");
            CRequester = Regex.Replace(CRequester, "Ã¤", "ä");
            CRequester = Regex.Replace(CRequester, "Ã¶", "ö");
            CRequester = Regex.Replace(CRequester, "Ã¼", "ü");
            CRequester = Regex.Replace(CRequester, "Â§", "§");
            // Runs before the bare single-character rule below, which would otherwise break up
            // these two-character sequences.
            CRequester = Regex.Replace(CRequester, "ÃŸ", "ß");
            CRequester = Regex.Replace(CRequester, "Ã", "ß");
            CRequester = Regex.Replace(CRequester, "â", "'");

            return CRequester;
        }

        /// <summary>
        /// Inverse mapping; its output holds sequences that ConverterToUTF8 turns back into the
        /// original characters.
        /// </summary>
        public string ConverterFromUTF8(string CRequester)
        {
            CRequester = Regex.Replace(CRequester, "Ä", "Ã„");
            CRequester = Regex.Replace(CRequester, "Ö", "Ã–");
            CRequester = Regex.Replace(CRequester, "Ü", "Ãœ");
            CRequester = Regex.Replace(CRequester, "ä", "Ã¤");
            CRequester = Regex.Replace(CRequester, "ö", "Ã¶");
            CRequester = Regex.Replace(CRequester, "ü", "Ã¼");
            CRequester = Regex.Replace(CRequester, "§", "Â§");
            CRequester = Regex.Replace(CRequester, "ß", "ÃŸ");
            CRequester = Regex.Replace(CRequester, "'", "â");

            return CRequester;
        }

        /// <summary>
        /// Tries the input as written, with '.' turned into ',', and with ',' turned into '.', all
        /// parsed under the current culture; a failed parse leaves that candidate at 0. A null
        /// input throws at the Length check.
        /// </summary>
        public double ConvertToDouble(string InputString)
        {
            if (InputString.Length == 0)
                return 0;

            bool test = false;

            if (InputString.Contains(".") || InputString.Contains(","))
                test = true;

            double FirstValue; double.TryParse(InputString, out FirstValue);
            double SecondValue; double.TryParse(InputString.Replace(".", ","), out SecondValue);
            double ThirdValue; double.TryParse(InputString.Replace(",", "."), out ThirdValue);

            // Accepts a candidate only if formatting it back gives the input unchanged; e.g. "3"
            // parses to 3, prints as "3", and is returned.
            if (FirstValue.ToString() == InputString)
                return Convert.ToDouble(InputString);

            if (SecondValue.ToString() == InputString)
                return Convert.ToDouble(InputString);

            if (ThirdValue.ToString() == InputString)
                return Convert.ToDouble(InputString);
            // Otherwise prefers the first candidate whose printed form still has a separator,
            // which keeps a parse that kept its fraction.
            if (test)
                if (FirstValue.ToString().Contains(".") || FirstValue.ToString().Contains(","))
                    return FirstValue;
            if (test)
                if (SecondValue.ToString().Contains(".") || SecondValue.ToString().Contains(","))
                    return SecondValue;
            if (test)
                if (ThirdValue.ToString().Contains(".") || ThirdValue.ToString().Contains(","))
                    return ThirdValue;

            // When no candidate kept a fraction, picks the variant that uses the culture's own
            // decimal separator.
            return System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == "," ? SecondValue : ThirdValue;
        }
    }
}
