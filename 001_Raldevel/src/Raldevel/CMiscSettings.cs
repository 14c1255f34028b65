/*
 * Holds miscellaneous application settings that are edited through the options form and persisted
 * by property name. The field initializers copy the current live state, so a new instance starts
 * as a snapshot of the running application: the log switch, the caches loader, the portfolio
 * creation mode and cross-thread call checking. ApplySettings pushes the values back into those
 * global objects. PropertiesInfo describes what the editor shows, and PropertiesToSave lists what
 * is persisted.
 */
namespace Raldevel {
    using System;
    using System.Windows.Forms;
    using Settings;
    using BaseClasses;
    using DbObjects;

    public class CMiscSettings : CSettingsSimple, Settings.IPropertiesInfo, DbCollection.IPersistentInfo {
        bool UseToolkits_ = true;
        bool SmartDocumentSaving_ = false;
        /// <summary>
        /// With no application log, the switch defaults to on.
        /// </summary>
        bool EnableLog_ = App.Log != null ? App.Log.Enabled : true;
        /// <summary>
        /// Read from the caches loader singleton when the object is constructed, so the value
        /// reflects its state at that moment and not later changes.
        /// </summary>
        bool UseCachesLoader_ = CPlCachesLoaderOnTimer.Instance.IsRun;
        int CachesLoaderDelta_ = CPlCachesLoaderOnTimer.Instance.DeltaInSeconds;
        enmProxyServerType ProxyServerType_ = enmProxyServerType.Default;
        string ProxyAddress_ = "";
        string ProxyLogin_ = "";
        string ProxyPassword_ = "";
        bool ShowDebugSettings_ = true;
        CPortfolioFactory.enmPortfolioCreationMode PortfolioCreationMode_ = CPortfolioFactory.Instance.DefaultMode;
        /// <summary>
        /// Captures the WinForms static flag, which is process-wide.
        /// </summary>
        bool CheckForIllegalCrossThreadCalls_ = Control.CheckForIllegalCrossThreadCalls;
        
        public CMiscSettings() { }

        ///////////////////////////////
        // PROPERTIES.
        ///////////////////////////////
        public bool UseCachesLoader { get { return UseCachesLoader_; } set { UseCachesLoader_ = value; } }
        public int CachesLoaderDelta { get { return CachesLoaderDelta_; } set { CachesLoaderDelta_ = value; } }
        public bool EnableLog { get { return EnableLog_; } set { EnableLog_ = value; } }
        public bool UseToolkits { get { return UseToolkits_; } set { UseToolkits_ = value; } }
        public bool SmartDocumentSaving { get { return SmartDocumentSaving_; } set { SmartDocumentSaving_ = value; } }
        public enmProxyServerType ProxyServerType { get { return ProxyServerType_; } set { ProxyServerType_ = value; } }
        public string ProxyAddress { get { return ProxyAddress_; } set { ProxyAddress_ = value; } }
        public string ProxyLogin { get { return ProxyLogin_; } set { ProxyLogin_ = value; } }
        public string ProxyPassword { get { return ProxyPassword_; } set { ProxyPassword_ = value; } }
        public bool ShowDebugSettings { get { return ShowDebugSettings_; } set { ShowDebugSettings_ = value; } }
        public CPortfolioFactory.enmPortfolioCreationMode PortfolioCreationMode { get { return PortfolioCreationMode_; } set { PortfolioCreationMode_ = value; } }
        public bool CheckForIllegalCrossThreadCalls { get { return CheckForIllegalCrossThreadCalls_; } set { CheckForIllegalCrossThreadCalls_ = value; } }

        ///////////////////////////
        // APPLY AND RESET SETTINGS
        //////////////////////////
        public override void ApplySettings() {
            // Logging.
            if (App.Log != null) App.Log.Enabled = EnableLog;
            // Toolkits.
            COption.UseToolkits = UseToolkits;
            // Caches loader.
            CPlCachesLoaderOnTimer.Instance.IsRun = UseCachesLoader;
            CPlCachesLoaderOnTimer.Instance.DeltaInSeconds = CachesLoaderDelta;
            // Sets the WinForms flag for every control in the process, not just for this form.
            Control.CheckForIllegalCrossThreadCalls = CheckForIllegalCrossThreadCalls;
            
            CPortfolioFactory.Instance.DefaultMode = PortfolioCreationMode;
            // The import manager's web proxy is set to null on every apply, and the proxy fields
            // of this object are not read here.
            MarketData.CMarketDataImportManager.Instance.WebProxy = null;
        }
        public override void ResetSettings() {
            // Only the log switch is refreshed from live state, and only when a log exists.
            if (App.Log != null) EnableLog = App.Log.Enabled;
        }

        public CPropertyInfoCollection PropertiesInfo {
            get {
                // Builds a new collection on every read. The debug group appears only while
                // ShowDebugSettings is true, so toggling that setting changes what the editor
                // lists.
                CPropertyInfoCollection pic = new CPropertyInfoCollection();
                // Caches Service.
                pic.Add("UseCachesLoader", "AutoRefresh Caches", "If checked, program caches will be automatically refreshed.", "Caches Loader Settings", typeof(bool), true);
                pic.Add("CachesLoaderDelta", "AutoRefresh Caches Delta", "Number of second between caches refresh.", "Caches Loader Settings", typeof(int), true);
                // Internet.
                pic.Add("ProxyServerType", "Proxy Server Type", "Proxy server type for market date import.", "Proxy Settings", typeof(enmProxyServerType), true);
                pic.Add("ProxyAddress", "Proxy Address", "Proxy server address with stated port number. Example: http://10.23.28.45:3128/, http://router:8080/.", "Proxy Settings", typeof(string), true);
                pic.Add("ProxyLogin", "Proxy Login", "Proxy server login.", "Proxy Settings", typeof(string), true);
                pic.Add("ProxyPassword", "Proxy Password", "Proxy server password.", "Proxy Settings", typeof(string), true);
                // Miscellaneous.
                pic.Add("EnableLog", "Enable Logging", "If checked, logging data will be saved to disk.", "Misc Settings", typeof(bool), true);
                // This entry sits outside the debug group, so the debug options can always be
                // switched back on from the editor.
                pic.Add("ShowDebugSettings", "Show Debug Settings", "", "Misc Settings", typeof(bool), true);
                // Debug Settings.
                if (ShowDebugSettings) {
                    pic.Add("SmartDocumentSaving", "Smart Document Saving", "If checked, a smart saving algorithm is used to save PLaNETa settings to the file.", "Debug Settings", typeof(bool), true);
                    pic.Add("PortfolioCreationMode", "Portfolio Creation Mode", "", "Debug Settings", typeof(CPortfolioFactory.enmPortfolioCreationMode), true);
                    pic.Add("CheckForIllegalCrossThreadCalls", "Check for Illegal Cross-Thread Calls", "", "Debug Settings", typeof(bool), true);
                }
                return pic;
            }
        }

        public string[] PropertiesToSave {
            get {
                // The names must match the property names above. All eleven are saved whether or
                // not the debug group is shown, and UseToolkits appears in neither this list nor
                // PropertiesInfo.
                string[] ps = new string[] { "UseCachesLoader", "CachesLoaderDelta", "ProxyServerType", "ProxyAddress", "ProxyLogin", "ProxyPassword", "EnableLog", "ShowDebugSettings", "SmartDocumentSaving", "PortfolioCreationMode", "CheckForIllegalCrossThreadCalls" };
                return ps;
            }
        }


        //////////////////
        // READ FROM OBJECT FOR OPTION FORM
        //////////////////
        public override void Read(object obj) {
            // obj must be a CMiscSettings, or the cast throws InvalidCastException. EnableLog is
            // copied explicitly after the base read.
            base.Read(obj);
            EnableLog = ((CMiscSettings)obj).EnableLog;
        }

        public override string ToString() {
            return "Misc Settings";
        }
    }
}
