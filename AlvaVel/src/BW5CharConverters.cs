using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlvaVel
{
    /// <summary>
    /// Bildet Meine Charactergrosse zusammen
    /// </summary>
    public class BW5CharConverters
    {
        // Converter to convert VodafoneUTF8 chars into Strings
        public  string ConverterToUTF8(string CRequester){
            // Replacements run in order. Each two-character sequence must be handled before the
            // lone "Ã" rule below, which would otherwise consume its first character.
            CRequester = Regex.Replace(CRequester, "Ã„", "Ä");
            CRequester = Regex.Replace(CRequester, "Ã–", "Ö");
            CRequester = Regex.Replace(CRequester, "Ãœ", "Ü");
            CRequester = Regex.Replace(CRequester, "Ã¤", "ä");
            CRequester = Regex.Replace(CRequester, "Ã¶", "ö");
            CRequester = Regex.Replace(CRequester, "Ã¼", "ü");
            CRequester = Regex.Replace(CRequester, "Â§", "§");
            CRequester = Regex.Replace(CRequester, "ÃŸ", "ß");
            // Catches any "Ã" still left after the pairs above.
            CRequester = Regex.Replace(CRequester, "Ã", "ß");

            // Reverses the apostrophe mapping that ConverterFromUTF8 writes.
            CRequester = Regex.Replace(CRequester, "â", "'");
            return CRequester;
        }
        // Converter to convert normal umlauts into UTF8
        public string ConverterFromUTF8(string CRequester)
        {
            // Maps each character to the two-character form that ConverterToUTF8 turns back. This
            // only holds if the input contains no literal "â", which comes back as "'".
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
        /// Converts a string with german Nummber localisaton to a double numeric value
        /// </summary>
        /// <param name="InputString"></param>
        /// <returns></returns>
        public double ConvertToDouble(string InputString)
        {
            // Empty input returns 0. Null throws on Length.
            if(InputString.Length==0)
            {
                return 0;
            }
            bool  OrigionalContainsPoint = false;
            if(InputString.Contains(".")|| InputString.Contains(","))
            {
                OrigionalContainsPoint = true;
            }
            // All three parses use the current culture and run before any check. Input that any of
            // them rejects leaves that value at 0, and the checks below move on to the others.
            double trydoubleWithNormal; double.TryParse(InputString, out trydoubleWithNormal);
            double trydoubleWithEuro; double.TryParse(InputString.Replace(".", ","), out trydoubleWithEuro);
            double trydoubleWithUSD; double.TryParse(InputString.Replace(",", "."), out trydoubleWithUSD);

            // if the original string DOES NOT Contain either a comma or a decimal  then just return a valid conversion
            // but if the original Contained a comma or a decimal Point, then We need to perform an additonal check
            // (i.e if after conversionthe converted value DOES contain a comma or a decimal then return that converted value
            // otherwise continue testing the next convert value

            if(trydoubleWithNormal.ToString()== InputString)
            {
                return Convert.ToDouble(InputString);
            }
            if (trydoubleWithEuro.ToString() == InputString)
            {
                return Convert.ToDouble(InputString);
            }
            if (trydoubleWithUSD.ToString() == InputString)
            {
                return Convert.ToDouble(InputString);
            }
            // With a German current culture, "3.5" parses as 35 directly and as 3.5 through the
            // comma copy. None of them round-trips to "3.5", and "35" has no separator, so the
            // next check returns 3.5.
            if(OrigionalContainsPoint)
            {
                if(trydoubleWithNormal.ToString().Contains(".")||trydoubleWithNormal.ToString().Contains(","))
                {
                    return trydoubleWithNormal;
                }
            }
            if (OrigionalContainsPoint)
            {
                if (trydoubleWithEuro.ToString().Contains(".") || trydoubleWithEuro.ToString().Contains(","))
                {
                    return trydoubleWithEuro;
                }
            }
            if (OrigionalContainsPoint)
            {
                if (trydoubleWithUSD.ToString().Contains(".") || trydoubleWithUSD.ToString().Contains(","))
                {
                    return trydoubleWithUSD;
                }
            }

                // Reached when no parse kept a separator. For example, under a German culture "3,0"
                // gives 3, 3 and 30, and "3.0" gives 30, 3 and 30; both return the comma copy 3.
                return System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == "," ? trydoubleWithEuro : trydoubleWithUSD;
        }
    }
}
