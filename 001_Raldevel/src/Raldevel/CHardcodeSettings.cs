/*
 * Keeps two configurable names, a futures exchange name and an index name, in one lazily created
 * shared instance reached through Instance. Its property list for a settings editor is empty, so
 * neither name is offered there; callers change them through the setters.
 */
using System;
using Log;
using Settings;

namespace Raldevel
{
	public class CHardcodeSettings:Raldevel.CSettingsSimple, Settings.IPropertiesInfo
	{
		// properties
        private static CHardcodeSettings Instance_ = null;

        private string FortsFuturesExchangeName_ = "FORTS";
        private string RtsIndexName_ = "RTS";        

		// implementation
		private CHardcodeSettings() 
		{                        
		}

        public static CHardcodeSettings Instance
        {
            get
            {
                // Created on first access and returned unchanged on every later access.
                if (Instance_ == null)
                    Instance_ = new CHardcodeSettings();
                return Instance_;
            }
        }

        public string FortsFuturesExchangeName
        {
            get
            {
                return FortsFuturesExchangeName_; 
            }
            set
            {
                FortsFuturesExchangeName_ = value; 
            }
        }

        public string RtsIndexName
        {
            get
            {
                return RtsIndexName_; 
            }
            set
            {
                RtsIndexName_ = value; 
            }
        }




        #region IPropertiesInfo Members

        public Settings.CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                // Returned empty, so no properties are listed.
                CPropertyInfoCollection properties = new CPropertyInfoCollection();
                return properties;
            }
        }

        #endregion

        #region Object Overrides

        public override string ToString()
        {
            return "Default Names";
        }
        #endregion
    }
}
