/*
 * Extracts the options of one HTML drop-down list from raw page bytes by plain substring search
 * between configurable marker strings. Parse decodes the bytes as Windows-1251 text and cuts out
 * the region between the select start and end markers. It then repeatedly takes the text between
 * the value markers and the name markers that follow, building one CDropDownListItem per option in
 * document order. Subclasses supply only the six marker strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ImportMarketData.Parsers
{
    /// <summary>
    /// Параметазационный HTML парсер для выделения 
    /// опций из элемента DropDownList.
    /// Данный парсер выделяет опции по полям.
    /// </summary>
    public abstract class CDropDownListParser : IParser<CDropDownListItem[]>
    {
        private string StartSelectTag_;
        private string EndSelectTag_;
        private string StartValueTag_;
        private string EndValueTag_;
        private string StartNameTag_;
        private string EndNameTag_;


        /// <summary>
        /// Конструктр парсера.
        /// </summary>
        /// <param name="startSelectTag">Начало параметра в строке.</param>
        /// <param name="endSelectTag">Конец параметра в строке.</param>
        /// <param name="startValueTag">Начало параметра "Value".</param>
        /// <param name="endValueTag">Конец параметра "Value".</param>
        /// <param name="startNameTag">Начало параметра "Name".</param>
        /// <param name="endNameTag">Конец параметра "Name".</param>
        public CDropDownListParser(
            string startSelectTag, string endSelectTag,
            string startValueTag, string endValueTag,
            string startNameTag, string endNameTag)
        {
            StartSelectTag_ = startSelectTag;
            EndSelectTag_ = endSelectTag;
            StartValueTag_ = startValueTag;
            EndValueTag_ = endValueTag;
            StartNameTag_ = startNameTag;
            EndNameTag_ = endNameTag;
        }
        protected string StartSelectTag
        {
            get { return StartSelectTag_; }
        }
        protected string EndSelectTag
        {
            get { return EndSelectTag_; }
        }
        protected string StartValueTag
        {
            get { return StartValueTag_; }
        }
        protected string EndValueTag
        {
            get { return EndValueTag_; }
        }
        protected string StartNameTag
        {
            get { return StartNameTag_; }
        }
        protected string EndNameTag
        {
            get { return EndNameTag_; }
        }


        #region IParser Members

        public CDropDownListItem[] Parse(byte[] data)
        {
            List<CDropDownListItem> result = new List<CDropDownListItem>();

            MemoryStream memoryStream = new MemoryStream(data);
            using (StreamReader sr = new StreamReader(memoryStream, Encoding.GetEncoding(1251)))
            {
                string s = sr.ReadToEnd();

                // If the start marker is absent, index is -1 and the next IndexOf throws
                // ArgumentOutOfRangeException. A missing end marker makes the Substring length
                // negative, which also throws.
                int index = s.IndexOf(StartSelectTag);
                int endIndex = s.IndexOf(EndSelectTag, index);
                // Skipping past the start marker keeps it out of the searched region.
                index += StartSelectTag.Length;
                s = s.Substring(index, endIndex - index);

                index = 0;
                while (true)
                {
                    // The loop stops only when no further value marker is found after index.
                    int fi = s.IndexOf(StartValueTag, index);
                    if (fi == -1) break;
                    fi += StartValueTag.Length;
                    int lm = s.IndexOf(EndValueTag, fi);
                    string value = s.Substring(fi, lm - fi);

                    // The name search starts where the value ended, so each name is the first
                    // name-marked text after its value.
                    fi = s.IndexOf(StartNameTag, lm);
                    fi += StartNameTag.Length;
                    lm = s.IndexOf(EndNameTag, fi);
                    string name = s.Substring(fi, lm - fi);

                    result.Add(new CDropDownListItem(name, value));

                    // The next search resumes at the end of this option's name.
                    index = lm;
                }
            }
            memoryStream.Close();

            return result.ToArray();
        }

        #endregion
    }

    /// <summary>
    /// For example, VALUE="/expdocs/free.abc.shtml"&gt;ABC&lt; gives value "abc", because the end
    /// marker includes the closing quote. The name is "ABC", taken from the following "&gt;" to the
    /// next "&lt;".
    /// </summary>
    public class CRbcSourcesParser : CDropDownListParser
    {
        /// <summary>
        /// Конструктр парсера.
        /// </summary>
        public CRbcSourcesParser()
            : base(
            "<select name=\"sourcename\" onChange=\"href_to(document.sourceselect.sourcename);\">", "</select>",
            "VALUE=\"/expdocs/free.", ".shtml\"",
            ">", "<")
        {
        }
    }
}
