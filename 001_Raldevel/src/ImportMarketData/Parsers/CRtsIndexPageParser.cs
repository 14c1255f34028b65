/*
 * Extracts one number from an HTML page given as bytes, decoding it with code page 1251 and
 * reading it line by line. The number sits between a fixed marker phrase and the next '<' on the
 * same line. It is parsed with the invariant culture, so '.' is the decimal separator.
 */
using System;

namespace ImportMarketData.Parsers
{
	public class CRtsIndexPageParser : IParser<double?>
	{
		#region IParser<double?> Members

		public double? Parse(byte[] data)
		{
			double? result = null;
			System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
			using (System.IO.StreamReader sreader = new System.IO.StreamReader(ms, System.Text.Encoding.GetEncoding(1251)))
			{
				string phraze = "Текущее значение</td><td style='padding-bottom: 12px;' align=right class='pvalue'>";
				// Every line is scanned, so when the marker occurs on several lines the last match
				// wins; with no match the result stays null.
				while (!sreader.EndOfStream)
				{
					string tmpString = sreader.ReadLine();
					int startIndex=tmpString.IndexOf(phraze);
					if (startIndex==-1)
						continue;

					startIndex += phraze.Length;
					int endIndex = tmpString.Length;

					// When no '<' follows the marker, the number runs to the end of the line.
					for (int i=startIndex; i<tmpString.Length; i++)
					{
						char c=tmpString[i];
						if (c=='<')
						{
							endIndex=i;
							break;
						}
					}
					string stringNumber=tmpString.Substring(startIndex, endIndex-startIndex);
					result=(double?)double.Parse(stringNumber, System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			ms.Close();
			return result;
		}

		#endregion
	}
}
