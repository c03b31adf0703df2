using System;
using System.Text.RegularExpressions;

namespace AlvaVel.Helpers
{
    public class CharConverters
    {

        /// <summary>
        /// Repairs umlauts, § and ß that arrived as mis-encoded character pairs. The patterns are
        /// regex but contain no special characters.
        /// </summary>
        public string ConverterToUTF8(string CRequester)
        {

            CRequester = Regex.Replace(CRequester, "Ã„", "Ä");
            CRequester = Regex.Replace(CRequester, "Ã–", "Ö");
            CRequester = Regex.Replace(CRequester, "Ãœ", "Ü");
            CRequester = Regex.Replace(CRequester, "Ã¤", "ä");
            CRequester = Regex.Replace(CRequester, "Ã¶", "ö");
            CRequester = Regex.Replace(CRequester, "Ã¼", "ü");
            CRequester = Regex.Replace(CRequester, "Â§", "§");
            CRequester = Regex.Replace(CRequester, "ÃŸ", "ß");
            // This must run after all the two-character "Ã" pairs above. If it ran earlier, "ÃŸ"
            // would become "ßŸ" and the other pairs would no longer match.
            CRequester = Regex.Replace(CRequester, "Ã", "ß");
            CRequester = Regex.Replace(CRequester, "â", "'");

            return CRequester;
        }

        /// <summary>
        /// Inverse mapping of ConverterToUTF8 for the same characters.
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

        public double ConvertToDouble(string InputString)
        {

       if (InputString.Length == 0)
       {
                return 0;
       }

            bool HasDoublePoint;

            if (InputString.Contains(".") || InputString.Contains(","))
            {
                HasDoublePoint = true;
            }
            else
            {
                HasDoublePoint = false;
            }

            if (HasDoublePoint == false)
            {
                return Convert.ToDouble(InputString);
            }

            // Three attempts are made: the text as is, with "." turned to ",", and with "," turned
            // to "."; a failed attempt stays 0. Example, in a culture with "," as decimal
            // separator and input "3.5": the first attempt gives 35 (the "." is read as a grouping
            // mark), the second 3.5, the third 35. None prints back as "3.5", so the first result
            // that shows a separator, 3.5, is returned.
            double ConvDec1 = 0;
            double ConvDec2 = 0;
            double ConvDec3 = 0;

            try
            {
                ConvDec1 = Convert.ToDouble(InputString);
            }
            catch { }

            try
            {
                ConvDec2 = Convert.ToDouble(InputString.Replace(".", ","));
            }
            catch { }

            try
            {
                ConvDec3 = Convert.ToDouble(InputString.Replace(",", "."));
            }
            catch { }

            if (ConvDec1.ToString() == InputString)
            {
                return Convert.ToDouble(InputString);
            }

            if (ConvDec2.ToString() == InputString)
            {
                return Convert.ToDouble(InputString);
            }

            if (ConvDec3.ToString() == InputString)
            {
                return Convert.ToDouble(InputString);
            }

            if (HasDoublePoint == true)
            {
                if (ConvDec1.ToString().Contains(".") || ConvDec1.ToString().Contains(","))
                {
                    return ConvDec1;
                }
            }

            if (HasDoublePoint == true)
            {
                if (ConvDec2.ToString().Contains(".") || ConvDec2.ToString().Contains(","))
                {
                    return ConvDec2;
                }
            }

            if (HasDoublePoint == true)
            {
                if (ConvDec3.ToString().Contains(".") || ConvDec3.ToString().Contains(","))
                {
                    return ConvDec3;
                }
            }
       
            // Reached only when every attempt came out integral, e.g. "3,0" or "3.0": the separator
            // is read as the culture's decimal separator.
            if (HasDoublePoint == true)
            {
                return System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == "," ? ConvDec2 : ConvDec3;
            }

            return 0;
        }
    }
}
