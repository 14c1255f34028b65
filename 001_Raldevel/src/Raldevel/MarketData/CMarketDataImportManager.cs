/*
 * Lazily creates one shared manager that hands out XPO-backed collections of import blocks and
 * import links, builds the web proxy from the application's proxy settings, and pairs market
 * objects with their import links. Each property builds its object on first read and keeps it for
 * later reads. GetMarketObjectImportLinks reads LinksDb to match links to the objects of a market
 * data set.
 */
using System;
using System.Collections;
using System.Net;
using Raldevel;
using DbCollection;
using Raldevel.MarketData;

namespace Raldevel.MarketData
{
    public class CMarketDataImportManager
    {
        /// <summary>
        /// Created on the first read of Instance and returned unchanged by every later read.
        /// </summary>
        private static CMarketDataImportManager Instance_;

        private CMarketDataImportManager() { }

        public static CMarketDataImportManager Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CMarketDataImportManager();

                return Instance_;
            }
        }

        private CDataCollectionBase BlocksDb_;
        public CDataCollectionBase BlocksDb
        {
            get
            {
                if (BlocksDb_ == null)
                    BlocksDb_ = new CDataCollectionXpo(typeof(CMarketDataImportBlock));

                return BlocksDb_;
            }
        }

        private CDataCollectionBase LinksDb_;
        public CDataCollectionBase LinksDb
        {
            get
            {
                if (LinksDb_ == null)
                    LinksDb_ = new CDataCollectionXpo(typeof(CMarketDataImportLink));

                return LinksDb_;
            }
        }

        private WebProxy WebProxy_;
        public WebProxy WebProxy
        {
            get
            {
                // With the Null proxy setting nothing is cached and null is returned, so the
                // settings are read again on each call. A proxy built for Default or User is
                // cached, so later changes to the settings are not seen unless the setter replaces
                // it. Any other setting also leaves the result null.
                if (WebProxy_ == null && App.ApplicationSettings.MiscSettings.ProxyServerType != enmProxyServerType.Null)
                {
                    if (App.ApplicationSettings.MiscSettings.ProxyServerType == enmProxyServerType.Default)
                    {
                        WebProxy_ = WebProxy.GetDefaultProxy();
                    }
                    else if (App.ApplicationSettings.MiscSettings.ProxyServerType == enmProxyServerType.User)
                    {
                        WebProxy_ = new WebProxy();
                        WebProxy_.Address = new Uri(App.ApplicationSettings.MiscSettings.ProxyAddress);
                        WebProxy_.Credentials = new NetworkCredential(App.ApplicationSettings.MiscSettings.ProxyLogin, App.ApplicationSettings.MiscSettings.ProxyPassword);
                    }
                }

                return WebProxy_;
            }
            set
            {
                WebProxy_ = value;
            }
        }

        /// <summary>
        /// For each object in md, scans LinksDb in order and keeps the first link whose market
        /// object key matches under Equals(..., true). Objects without a link are left out, so
        /// three objects with two linked give two entries. The cost is objects times links.
        /// </summary>
        public ICollection GetMarketObjectImportLinks(CMarketData md)
        {
            ArrayList list = new ArrayList();

            foreach (CMarketObject obj in md.Dictionary.Values)
            {
                CMarketDataImportLink link = null;
                foreach (CMarketDataImportLink l in LinksDb)
                    if (obj.Key.Equals(l.MarketUniversalKey.MarketObjectKey, true))
                    {
                        link = l;
                        break;
                    }

                if (link != null)
                    list.Add(new CMarketObjectImportLink(obj, link));
            }

            return list;
        }
    }
}
