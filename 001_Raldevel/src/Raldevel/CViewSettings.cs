/*
 * Holds user interface view options with their defaults, describes them for a settings editor and
 * names which of them are saved. Two defaults are copied from static values elsewhere when an
 * instance is created. Two options appear in the editor only while debug settings are switched on,
 * though all seven are listed for saving.
 */
using System;

using BaseClasses;
using DbCollection;
using DbObjects;
using Settings;
using Raldevel;
using DraroVel;


namespace Raldevel
{
    public class CViewSettings : CSettingsSimple, Settings.IPropertiesInfo, IPersistentInfo
    {
        #region Construction

        public CViewSettings() { }

        #endregion
   
        #region Properties

        private enmExplorerBarType ExplorerBarType_ = enmExplorerBarType.NavBar;
        public enmExplorerBarType ExplorerBarType { get { return ExplorerBarType_; } set { ExplorerBarType_ = value; } }

        private enmExplorerBarStyle ExplorerBarStyle_ = enmExplorerBarStyle.MgSoft;
        public enmExplorerBarStyle ExplorerBarStyle { get { return ExplorerBarStyle_; } set { ExplorerBarStyle_ = value; } }

        private bool EnablePriceCurrency_ = false;
        public bool EnablePriceCurrency { get { return EnablePriceCurrency_; } set { EnablePriceCurrency_ = value; } }

        /// <summary>
        /// The default is taken from CCtpt.ShowShortName when the object is created, so later
        /// changes to that static value do not reach existing instances.
        /// </summary>
        private bool DisplayCtptNickName_ = CCtpt.ShowShortName;
        public bool DisplayCtptNickName { get { return DisplayCtptNickName_; } set { DisplayCtptNickName_ = value; } }

        private bool EnableApplyRestoreInMarketData_ = false;
        public bool EnableApplyRestoreInMarketData { get { return EnableApplyRestoreInMarketData_; } set { EnableApplyRestoreInMarketData_ = value; } }

        /// <summary>
        /// Likewise copied once from CGui.AutoScaleForms at construction.
        /// </summary>
        private bool AutoScaleForms_ = CGui.AutoScaleForms;
        public bool AutoScaleForms { get { return AutoScaleForms_; } set { AutoScaleForms_ = value; } }

        private bool ShowAdvancedMenuItem_ = false;
        public bool ShowAdvancedMenuItem { get { return ShowAdvancedMenuItem_; } set { ShowAdvancedMenuItem_ = value; } }

        #endregion

        #region IPropertiesInfo Members

        public CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection();
                propertiesInfo.Add("ExplorerBarType", "ExplorerBar Type", "", "View Settings", typeof(enmExplorerBarType), true);
                propertiesInfo.Add("ExplorerBarStyle", "ExplorerBar Style", "", "View Settings", typeof(enmExplorerBarStyle), true);
                propertiesInfo.Add("EnablePriceCurrency", "Enable Price Currency", "If checked, price currency of prices and volatilities will be accessible to set.", "View Settings", typeof(bool), true);
                propertiesInfo.Add("DisplayCtptNickName", "Display Ctpts NickNames", "If checked, ctpt nicknames will be displayed in the program instead of the full names.", "View Settings", typeof(bool), true);
                propertiesInfo.Add("EnableApplyRestoreInMarketData", "Enable Apply / Restore In Market Data", "", "View Settings", typeof(bool), true);

                // The debug group is added only when the application's debug settings flag is set
                // at the moment this property is read, so the editor's list can differ between
                // reads.
                if (App.ApplicationSettings.MiscSettings.ShowDebugSettings) 
                {
                    propertiesInfo.Add("AutoScaleForms", "AutoScale Forms", "", "Debug", typeof(bool), true);
                    propertiesInfo.Add("ShowAdvancedMenuItem", "Show Advanced Menu Item", "", "Debug", typeof(bool), true);
                }

                return propertiesInfo;
            }
        }

        #endregion

        #region IPersistentInfo Members

        public string[] PropertiesToSave
        {
            get
            {
                // Includes the two debug-only options as well, so their values are saved even
                // while they are hidden from the editor.
                string[] properties ={ "ExplorerBarType", "ExplorerBarStyle", "EnablePriceCurrency", "DisplayCtptNickName", "EnableApplyRestoreInMarketData", "AutoScaleForms", "ShowAdvancedMenuItem" };
                return properties;
            }
        }

        #endregion

        /// <summary>
        /// Fixed label used as the text of these settings.
        /// </summary>
        public override string ToString() { return "View Settings"; }
    }
}
