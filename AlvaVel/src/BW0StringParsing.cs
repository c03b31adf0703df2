using System;
using Android.Content;

namespace AlvaVel
{
	public class BW0StringParsing
	{

		//############ XML Leser für String ###############

		public string Parsing(String ParsingText, String SearchText)
		{
			int startindex = 0;
			int endindex = 0;
			String LSearch = "<" + SearchText + ">";
			String LSuchende = "</" + SearchText + ">";

			String LResult = "";

			// The search starts at index 1, so a tag at position 0 is missed. A missing tag yields
			// "". Empty input throws here.
			startindex = ParsingText.IndexOf(LSearch, 1) + LSearch.Length;
			endindex = ParsingText.IndexOf(LSuchende, 1);
			try
			{
				LResult = ParsingText.Substring(startindex, endindex - startindex).Trim();
			}
			catch (System.ArgumentOutOfRangeException e)
			{
				LResult = "";
			}
			return LResult;
		}


	}
}
