using System.Collections.Specialized;

namespace ImportMarketData.WebQueries
{
    /// <summary>
    /// Downloads the page at a given address, with no request parameters.
    /// </summary>
    public class CCustomQuery : CWebQuery
    {
        private string Uri_;

        public CCustomQuery(string uri)
        {
            Uri_ = uri;
        }

        public string Uri
        {
            get { return Uri_; }
            set { Uri_ = value; }
        }

        protected override NameValueCollection GetQueryString()
        {
            return null;
        }

        protected override string GetUri()
        {
            return Uri;
        }
    }
}
