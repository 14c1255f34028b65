using System;
using Settings;
using Microsoft.Win32;
using DbCollection;
using Raldevel;

namespace Raldevel.Trades
{
	/// <summary>
	/// настройки торгов
	/// </summary>
	//V1.3.1
	public class CTradesSettings : CSettingsSimple, IPropertiesInfo, IPersistentInfo
	{
		#region private members
		static CTradesSettings Instance_;
		bool CloseFormAfterOperation_ = true;
		bool EnableSetViewOperationsRights_ = true;
		bool ShowRemoveCommand_ = false;
		bool AllowObjectFormInTradeForm_ = false; // V2.0.2
		bool UseUnitOfWork_ = false;
        bool UseThreadingInTradesServiceForm_ = true; // V3.1.2
		/// <summary>
		/// Default is 23:58; stored as a time-of-day span.
		/// </summary>
		TimeSpan TimeForPremiumImpliedVolatilityCalculation_ = new TimeSpan(23, 58, 0);
		bool ShowAdditionalPropertiesForNonUniversalFORTSContracts_ = false; // V3.1.2
		bool UseUniversalContracts_ = false; // V3.1.2
		#endregion private members

		#region constructors
		/// <summary>
		/// The constructor is private, so Instance is the only way in; the base constructor loads
		/// saved values at that moment, and the field initializers above run before it.
		/// </summary>
		private CTradesSettings()
		{
		}
		#endregion constructors

		#region public properties
		public static CTradesSettings Instance
		{
			get
			{
				// Lazy creation without locking; two threads reaching this together could each
				// create an instance.
				if(Instance_ == null)
					Instance_ = new CTradesSettings();
				return Instance_;
			}
		}
		public bool CloseFormAfterOperation
		{
			get
			{
				return CloseFormAfterOperation_;
			}
			set
			{
				CloseFormAfterOperation_ = value;
			}	
		}
		public bool EnableSetViewOperationsRights
		{
			get
			{
				return EnableSetViewOperationsRights_;
			}
			set
			{
				EnableSetViewOperationsRights_ = value;
			}
		}
		public bool ShowRemoveCommand
		{
			get
			{
				return ShowRemoveCommand_;
			}
			set
			{
				ShowRemoveCommand_ = value;
			}
		}
		public bool AllowObjectFormInTradeForm
		{
			get
			{
				return AllowObjectFormInTradeForm_;
			}
			set
			{
				AllowObjectFormInTradeForm_ = value;
			}
		}
		public bool UseUnitOfWork
		{
			get
			{
				return UseUnitOfWork_;
			}
			set
			{
				UseUnitOfWork_ = value;
			}
		}
		public bool UseThreadingInTradesServiceForm // V3.1.2
		{
			get
			{
				return UseThreadingInTradesServiceForm_;
			}
			set
			{
				UseThreadingInTradesServiceForm_ = value;
			}
		}
		public TimeSpan TimeForPremiumImpliedVolatilityCalculation
		{
			get
			{
				return TimeForPremiumImpliedVolatilityCalculation_;
			}
			set
			{
				TimeForPremiumImpliedVolatilityCalculation_ = value;
			}
		}
		public bool ShowAdditionalPropertiesForNonUniversalFORTSContracts // V3.1.2
		{
			get
			{
				return ShowAdditionalPropertiesForNonUniversalFORTSContracts_;
			}
			set
			{
				ShowAdditionalPropertiesForNonUniversalFORTSContracts_ = value;
			}
		}
		public bool UseUniversalContracts // V3.1.2
		{
			get
			{
				return UseUniversalContracts_;
			}
			set
			{
				UseUniversalContracts_ = value;
			}
		}
		#endregion public properties

		#region public methods
		/// <summary>
		/// Registers the singleton with the application settings; calling it twice may register it
		/// twice.
		/// </summary>
		public void Initialize()
		{
			App.ApplicationSettings.AddSettingsObject(this);
		}
		#endregion public methods
		#region Члены Object
		public override string ToString()
		{
			return "Trades Settings";
		}
		#endregion

		#region IPropertiesInfo Members

		/// <summary>
		/// The collection is rebuilt on every read; debug-only entries appear only while
		/// ShowDebugSettings is on.
		/// </summary>
		public CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				CPropertyInfoCollection prop = new CPropertyInfoCollection(GetType());
				string category = "Main";
				prop.Add("CloseFormAfterOperation", "Close Form After Operation", "", category);
				prop.Add("UseThreadingInTradesServiceForm", "Refresh Trades in Separate Thread", "", category);
				prop.Add("EnableSetViewOperationsRights", "Allow Buttons Disabling", "", category);
				prop.Add("ShowRemoveCommand", "Show Remove Command", "", category);
                if (App.ApplicationSettings.MiscSettings.ShowDebugSettings)
				{
					category = "Debug";
					prop.Add("AllowObjectFormInTradeForm", "Enable frmObject in frmTrade", "", category);
					prop.Add("ShowAdditionalPropertiesForNonUniversalFORTSContracts", "Show Additional Properties for Non-Universal FORTS Contracts", "", category, typeof(bool), true);
					prop.Add("UseUniversalContracts", "Use Universal Contracts", "Use Universal Futures and Exchange Options Contracts", category, typeof(bool), true);
					prop.Add("TimeForPremiumImpliedVolatilityCalculation", "Time for Premium, IV calculation", "", category);
				}
				return prop;
			}
		}

		#endregion

		#region IPersistentInfo Members
		/// <summary>
		/// Every property is saved, including the debug ones hidden from the editor, so values
		/// survive while they are hidden. A new property needs adding here to be persisted.
		/// </summary>
		public string[] PropertiesToSave 
		{ get	{
			string[] propertiesPersistent = 
				new string[]{
			"CloseFormAfterOperation", 
			"UseThreadingInTradesServiceForm",
			"EnableSetViewOperationsRights", 
			"ShowRemoveCommand", 
			"AllowObjectFormInTradeForm", 
			"ShowAdditionalPropertiesForNonUniversalFORTSContracts", 
			"UseUniversalContracts", 
			"TimeForPremiumImpliedVolatilityCalculation"};
			return propertiesPersistent;}}
		#endregion
	}
}
