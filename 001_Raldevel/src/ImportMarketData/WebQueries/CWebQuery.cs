using System.Collections.Specialized;
using System.Net;

namespace ImportMarketData.WebQueries
{
    /// <summary>
    /// Base of the web queries: a subclass gives the address (GetUri) and the request parameters
    /// (GetQueryString), and Download fetches the answer over HTTP with the framework's web
    /// client, through Proxy.
    /// </summary>
    public abstract class CWebQuery
    {
        #region Fields

        private WebProxy Proxy_;

        #endregion

        #region Constructors

        protected CWebQuery()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The proxy the request goes through (CMarketDataImportManager builds it from the proxy
        /// settings of CMiscSettings); null sends the request directly.
        /// </summary>
        public WebProxy Proxy
        {
            get { return Proxy_; }
            set { Proxy_ = value; }
        }

        #endregion

        #region Abstract Members

        /// <summary>
        /// Request parameters appended to the address; null when the address carries them all.
        /// </summary>
        protected abstract NameValueCollection GetQueryString();

        protected abstract string GetUri();

        #endregion

        #region Methods

        /// <summary>
        /// Downloads the answer to the query as raw bytes; a failed request throws WebException.
        /// </summary>
        public byte[] Download()
        {
            using (WebClient client = new WebClient())
            {
                client.Proxy = Proxy;
                NameValueCollection queryString = GetQueryString();
                if (queryString != null)
                    client.QueryString = queryString;
                byte[] result = client.DownloadData(GetUri());
                return result;
            }
        }

        #endregion
    }
}
