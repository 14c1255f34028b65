/*
 * Holds one parsed CSV row as a NameValueCollection, adding nothing to it.
 */
using System.Collections.Specialized;

namespace ImportMarketData.Parsers
{
    public class CCsvFileRow : NameValueCollection
    {
        public CCsvFileRow()
            : base()
        {

        }
    }
}
