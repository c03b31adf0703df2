using System;

namespace AlvaVel.Helpers
{
        public class StringParsing
        {
            /// <summary>
            /// The text as the inside of a JSON string: quotes, backslashes and control characters
            /// escaped. Null gives "".
            /// </summary>
            public static string JsonEscape(string value)
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in value ?? string.Empty)
                {
                    if (c == '"' || c == '\\')
                        sb.Append('\\').Append(c);
                    else if (c < ' ')
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else
                        sb.Append(c);
                }
                return sb.ToString();
            }

            /// <summary>
            /// Takes the trimmed text between an opening and a closing tag of the given name.
            /// </summary>
            /// <param name="ParsingText">
            /// This is the string that we want to parse
            /// </param>
            /// <param name="SearchText">
            /// This is the name of the tag whose content we want to extract
            /// </param>
            /// 

            public string Parsing(string ParsingText, string SearchText)
            {

                int startInd = 0;
                int endInd = 0;
                string SearchIn = "<" + SearchText + ">";
                string SearchOut = "</" + SearchText + ">";
                string datap = "";

                // The search starts at index 1, so a tag at position 0 is not found. Example:
                // "x<Date> 5 </Date>" gives "5".
                startInd = ParsingText.IndexOf(SearchIn, 1) + SearchIn.Length;
                endInd = ParsingText.IndexOf(SearchOut, 1);

                try
                {
                    // A missing closing tag makes the length negative, and the caught exception
                    // then yields "".
                    datap = ParsingText.Substring(startInd, endInd - startInd).Trim();
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    datap = "";
                }

          
                return datap;
            }
        }

    


}
