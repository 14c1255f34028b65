/*
 * Web query whose address is a fixed export page pattern with Source inserted into it; it supplies
 * no query string.
 */
using System.Collections.Specialized;

namespace ImportMarketData.WebQueries
{
    public class CRbcTickersWebQuery : CWebQuery
    {
        string Source_ = string.Empty;
        public CRbcTickersWebQuery() : base() { }
        public CRbcTickersWebQuery(string source) : this() { Source_ = source; }

        
        
        public string Source { get { return Source_; } set { Source_ = value; } }


        protected override NameValueCollection GetQueryString()
        {
            return null;
        }

        protected override string GetUri()
        {
            // Source is concatenated as given, without any URL encoding.
            string o = "http://export.rbc.ru/expdocs/free."+ Source + ".shtml";
            return o;
        }
    }
}
