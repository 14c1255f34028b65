/*
 * Parses CSV bytes decoded as Windows-1251 into one CCsvFileRow per data line, keyed by the column
 * names taken from the first line.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace ImportMarketData.Parsers
{    
    /// <summary>
    /// Парсер данных в формате CSV File.
    /// </summary>
    public class ССsvFileParser : IParser<CCsvFileRow[]>
    {
        private string Delimiter_ = ";";

        public string Delimiter
        {
            get { return Delimiter_; }
            set { Delimiter_ = value; }
        }
        
        public CCsvFileRow[] Parse(byte[] data)
        {
            List<CCsvFileRow> resultRows = new List<CCsvFileRow>();

            MemoryStream stream = new MemoryStream(data);
            using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding(1251)))
            {
                string line = reader.ReadLine();
                // Empty input, or a header with no following lines, yields an empty array.
                if (line != null)
                {
                    // Split treats each character of Delimiter as a separate separator, so a
                    // delimiter of ";," would split on either character, not on the pair.
                    string[] headerValues = line.Split(Delimiter.ToCharArray());
                    while (!reader.EndOfStream)
                    {
                        CCsvFileRow currentRow = new CCsvFileRow();
                        line = reader.ReadLine();
                        string[] rowValues = line.Split(Delimiter.ToCharArray());
                        // Every data line must have exactly as many fields as the header, or the
                        // whole parse stops with an exception; a blank line counts as one field.
                        if (rowValues.Length != headerValues.Length)
                            throw new Exception("Количество столбцов не соотвествует количеству значений.");
                        for (int i = 0; i < headerValues.Length; i++)
                        {
                            // Columns with a blank header name are skipped, so their values are
                            // dropped from the row.
                            if (string.IsNullOrEmpty(headerValues[i].Trim()))
                                continue;
                            string value = i < rowValues.Length ? rowValues[i] : "";
                            currentRow.Add(headerValues[i], value);
                        }
                        resultRows.Add(currentRow);
                    }
                }
            }
            stream.Close();
            return resultRows.ToArray();
        }
    }
}
