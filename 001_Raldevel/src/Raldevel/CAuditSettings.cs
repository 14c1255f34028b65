/*
 * Holds an editable copy of the audit settings of App.Db. The fields are read from App.Db when the
 * object is created, changed through the properties, and written back only when ApplySettings
 * runs. PropertiesInfo describes the two properties for a settings editor under one "Audit
 * Settings" category.
 */
using System;
using Log;
using Settings;

namespace Raldevel
{
	public class CAuditSettings:Raldevel.CSettingsSimple, Settings.IPropertiesInfo
	{
		// properties
        private int LogWritersDelay_ = App.Db.LogWritersDelay;
        private bool EnableAudit_ = App.Db.EnableAudit;
        
		// implementation
		public CAuditSettings()
		{            
            
        }

        public int LogWritersDelay
        {
            get { return LogWritersDelay_;}
            set { LogWritersDelay_ = value; }
        }

        public bool EnableAudit
        {
            get {return EnableAudit_;}
            set {EnableAudit_ = value;}
        }

        public override void ApplySettings()
        {
            // Until this runs, edits made through the properties stay local to this object.
            App.Db.LogWritersDelay = LogWritersDelay;
            App.Db.EnableAudit = EnableAudit;
        }

        #region IPropertiesInfo Members

        public Settings.CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                // Builds a new collection on every read. The first argument of each entry matches
                // a property name of this class.
                CPropertyInfoCollection properties = new CPropertyInfoCollection();
                properties.Add("EnableAudit", "Enable Audit", "", "Audit Settings", typeof(bool), true);
                properties.Add("LogWritersDelay", "Delay", "", "Audit Settings", typeof(int),true);
                return properties;
            }
        }

        #endregion

        #region Object Overrides

        public override string ToString()
        {
            return "Audit Settings";

        }

        #endregion
    }
}
