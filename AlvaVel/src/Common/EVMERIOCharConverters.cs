/*
 * Applies fixed replacement pairs to text in two opposite directions, and parses decimal strings
 * written with either '.' or ',' as the separator. ConvertToDouble does not use the two
 * converters.
 */
using System;

namespace AlvaVel.Common
{
    public class EVMERIOCharConverters
    {

        public string ConverterToUTF8(string CRequester)
        {
            // The replacements run in order, each on the previous output, so the two-character
            // sequences that start with Ã are replaced before the lone Ã. A null input throws
            // ArgumentNullException from Regex.Replace.
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ã„", "Ä");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ã–", "Ö");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ãœ", "Ü");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ã¤", "ä");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ã¶", "ö");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ã¼", "ü");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Â§", "§");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "ÃŸ", "ß");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ã", "ß");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "â", "'");
            return CRequester;
        }

        public string ConverterFromUTF8(string CRequester)
        {
            // None of the sequences inserted here contains a character searched for by a later
            // line, so a later replacement never rewrites an earlier one.
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ä", "Ã„");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ö", "Ã–");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "Ü", "Ãœ");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "ä", "Ã¤");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "ö", "Ã¶");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "ü", "Ã¼");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "§", "Â§");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "ß", "ÃŸ");
            CRequester = System.Text.RegularExpressions.Regex.Replace(CRequester, "'", "â");
            return CRequester;
        }


        /// <summary>
        /// Parses under the current culture three ways: as given, with '.' replaced by ',', and
        /// with ',' replaced by '.'. Empty input returns 0 and null throws. A parse that fails
        /// leaves its value at 0.
        /// </summary>
        public double ConvertToDouble(string InputString)
        {

            if (InputString.Length == 0)
            {
                return 0;
            }

            Boolean hasSeparator = false;
            if (InputString.Contains(".") || InputString.Contains(",")) { hasSeparator = true; }

            double def; double.TryParse(InputString, out def);
            double def1; double.TryParse(InputString.Replace(".", ","), out def1);
            double def2; double.TryParse(InputString.Replace(",", "."), out def2);
            if (def.ToString() == InputString) { return Convert.ToDouble(InputString); }
            if (def1.ToString() == InputString) { return Convert.ToDouble(InputString); }
            if (def2.ToString() == InputString) { return Convert.ToDouble(InputString); }

            // Take a culture with ',' as decimal separator and '.' as group separator. "1.5"
            // parses to 15 as given, because '.' is read as a group separator, and to 1.5 after
            // the swap to "1,5". No round trip matches, and "15" shows no separator while "1,5"
            // does, so def1, 1.5, is returned.
            if (hasSeparator)
            {
                if (def.ToString().Contains(".") || def.ToString().Contains(","))
                {
                    return def;
                }
            }

            if (hasSeparator)
            {
                if (def1.ToString().Contains(".") || def1.ToString().Contains(","))
                {
                    return def1;
                }
            }

            if (hasSeparator)
            {
                if (def2.ToString().Contains(".") || def2.ToString().Contains(","))
                {
                    return def2;
                }
            }


            // Reached when no round trip matches and no parse shows a fraction. For example, "05"
            // parses to 5, and "1.0" or "1,0" parse to 1 with the culture's decimal separator.
            return System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == "," ? def1 : def2;
        }

    }
}
