using System;
using System.Net;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace AlvaVel
{
	public class BW0CharConverters
	{
		Android.Graphics.Bitmap myBitmap;

		/// <summary>
		/// Repairs UTF-8 text that was decoded as Windows-1252, e.g. "Ã¼" back to "ü". The patterns
		/// contain no regex metacharacters, so they match literally.
		/// </summary>
		public string ConverterToUTF8(String CRequester)
		{
			CRequester = Regex.Replace(CRequester, "Ã„", "Ä");
			CRequester = Regex.Replace(CRequester, "Ã–", "Ö");
			CRequester = Regex.Replace(CRequester, "Ãœ", "Ü");
			CRequester = Regex.Replace(CRequester, "Ã¤", "ä");
			CRequester = Regex.Replace(CRequester, "Ã¶", "ö");
			CRequester = Regex.Replace(CRequester, "Ã¼", "ü");

			CRequester = Regex.Replace(CRequester, "Â§", "§");

			CRequester = Regex.Replace(CRequester, "ÃŸ", "ß");
			// Must stay after the two-character rules. Run earlier, it would consume the "Ã" of
			// "Ã¤" and the others.
			CRequester = Regex.Replace(CRequester, "Ã", "ß");

			CRequester = Regex.Replace(CRequester, "â", "'");

			return CRequester;
		}

		/// <summary>
		/// Inverse of ConverterToUTF8, without the lone "Ã" rule.
		/// </summary>
		public string ConverterFromUTF8(String CRequester)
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


		public Double ConvertToDouble(String InputString)
		{
			if (InputString.Length == 0)
			{
				return 0;
			}

			// is punkt/comma chars inside
			bool hasDividerCandidate = false;
			if (InputString.Contains(".") || InputString.Contains(","))
			{
				hasDividerCandidate = true;
			}

			// read based on system Locales
			Double trimResult;
			Double.TryParse(InputString, out trimResult);

			// read based on Comma as Divider
			Double commaResult;
			Double.TryParse(InputString.Replace(".", ","), out commaResult);

			// read based on Point as Divider
			Double pointResult;
			Double.TryParse(InputString.Replace(",", "."), out pointResult);

			// 1000
			// 1000,00000
			// 1000.00000
			// 1.000,98686756
			// 1,000.0768687

			if (trimResult.ToString() == InputString)
			{
				// original result is right
				return Convert.ToDouble(InputString);
			}

			if (commaResult.ToString() == InputString)
			{
				// original result is right
				return Convert.ToDouble(InputString);
			}

			if (pointResult.ToString() == InputString)
			{
				// original result is right
				return Convert.ToDouble(InputString);
			}

			// Example in a culture that uses "." as the decimal separator: "1000,5" gives 10005
			// for trim and comma, since the comma is read as a group separator. pointResult gives
			// 1000.5, which is returned.
			if (hasDividerCandidate)
			{
				if (trimResult.ToString().Contains(".") || trimResult.ToString().Contains(","))
				{
					return trimResult;
				}
			}

			if (hasDividerCandidate)
			{
				if (commaResult.ToString().Contains(".") || commaResult.ToString().Contains(","))
				{
					return commaResult;
				}
			}

			if (hasDividerCandidate)
			{
				if (pointResult.ToString().Contains(".") || pointResult.ToString().Contains(","))
				{
					return pointResult;
				}
			}

			// No parse shows a fraction, e.g. "3,0" or "05": read the separator as the culture's
			// decimal separator. Garbage values give 0.
			return System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == "," ? commaResult : pointResult;
		}

		/// <summary>
		/// Returns null when the download or the decoding fails; DecodeByteArray gives null for
		/// data that is not an image. The download itself runs synchronously.
		/// </summary>
		public async Task<Android.Graphics.Bitmap> GetPicandConvert(String ToastPictureURL)
		{
			Android.Graphics.Bitmap bitmap = null;
			try
			{
				using (WebClient webclient = new WebClient())
				{
					byte[] bytes = webclient.DownloadData(ToastPictureURL);
					if (bytes != null && bytes.Length > 0)
					{
						bitmap = Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
					}
				}
			}
			catch
			{
			}
			return bitmap;
		}

	}
}
