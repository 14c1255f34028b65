/*
 * Holds a market value split into six elementary components and derives totals from them on each
 * read. The six are money and securities for both cash positions and future flows, plus options
 * and other derivatives. SetMvComponentValue routes a component enum to its field, which lets
 * callers fill the structure one classified flow at a time. Equality compares all six components
 * exactly, while text output and debugger display are produced by reflection over the properties.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using BaseClasses;
using Settings;
using DbObjects;
using Raldevel;


namespace Raldevel
{
	#region Description
	/// <summary>
	/// Contains Money &amp; Securities components of all MV classes.
	/// </summary>
	#endregion

	[DebuggerDisplay("{DebuggerDisplay}")]
	public class CMvStructure : Settings.IPropertiesInfo
	{
		#region Construction

		public CMvStructure() {	}
		
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public CMvStructure(
			double moneyCashPositionMv, double securitiesCashPositionMv,
			double moneyFutureFlowsMv, double securitiesFutureFlowsMv,
			double optionsMv, double otherDerivativesMv)
		{
			MoneyCashPositionMv = moneyCashPositionMv;
			SecuritiesCashPositionMv = securitiesCashPositionMv;
			MoneyFutureFlowsMv = moneyFutureFlowsMv;
			SecuritiesFutureFlowsMv = securitiesFutureFlowsMv;
			OptionsMv = optionsMv;
			OtherDerivativesMv = otherDerivativesMv;
		}

		#endregion

		#region Properties

		private double MoneyCashPositionMv_ = 0;
		public double MoneyCashPositionMv
		{
			get { return MoneyCashPositionMv_; } 
			set { MoneyCashPositionMv_ = value; }
		}

		private double SecuritiesCashPositionMv_ = 0;
		public double SecuritiesCashPositionMv
		{
			get { return SecuritiesCashPositionMv_; }
			set { SecuritiesCashPositionMv_ = value; }
		}

		private double MoneyFutureFlowsMv_ = 0;
		public double MoneyFutureFlowsMv
		{
			get { return MoneyFutureFlowsMv_; }
			set { MoneyFutureFlowsMv_ = value; }
		}

		private double SecuritiesFutureFlowsMv_ = 0;
		public double SecuritiesFutureFlowsMv
		{
			get { return SecuritiesFutureFlowsMv_; }
			set { SecuritiesFutureFlowsMv_ = value; }
		}

		private double OptionsMv_ = 0;
		public double OptionsMv
		{
			get { return OptionsMv_; }
			set { OptionsMv_ = value; }
		}

		private double OtherDerivativesMv_ = 0;
		public double OtherDerivativesMv
		{
			get { return OtherDerivativesMv_; }
			set { OtherDerivativesMv_ = value; }
		}

		/// <summary>
		/// For example, money cash 10 and securities cash 20 give 30.
		/// </summary>
		public double CashPositionMv 
		{
			get
			{
				double ret = MoneyCashPositionMv + SecuritiesCashPositionMv;
				return ret;
			}
		}
		
		public double FutureFlowsMv
		{
			get
			{
				double ret = MoneyFutureFlowsMv + SecuritiesFutureFlowsMv;
				return ret;
			}
		}
		
		/// <summary>
		/// Full MV without the money cash part; with money cash 10, securities cash 20, money
		/// future 5, securities future -3, options 2 and other 1, FullMv is 35 and ClassicMv is 25.
		/// </summary>
		public double ClassicMv
		{
			get
			{
				double ret = FullMv - MoneyCashPositionMv;
				return ret;
			}
		}
		
		/// <summary>
		/// Sum of all six components through the two subtotals; nothing is cached, so each read
		/// reflects the current values.
		/// </summary>
		public double FullMv
		{
			get
			{
				double ret = CashPositionMv + FutureFlowsMv + OptionsMv + OtherDerivativesMv;
				return ret;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Only the six elementary components are accepted; any other enum value throws
		/// ArgumentException.
		/// </summary>
		public void SetMvComponentValue(enmMvComponents mvComponent, double value)
		{
			if (mvComponent == enmMvComponents.MoneyCashPositionMv)			MoneyCashPositionMv = value;
			else if (mvComponent == enmMvComponents.MoneyFutureFlowsMv)		MoneyFutureFlowsMv = value;
			
			else if (mvComponent == enmMvComponents.SecuritiesCashPositionMv)	SecuritiesCashPositionMv = value;
			else if (mvComponent == enmMvComponents.SecuritiesFutureFlowsMv)	SecuritiesFutureFlowsMv = value;
			
			else if (mvComponent == enmMvComponents.OptionsMv)					OptionsMv = value;
			else if (mvComponent == enmMvComponents.OtherDerivativesMv)		OtherDerivativesMv = value;
			else throw new ArgumentException("The method accepts only elementary MV types.");
		}

		#endregion

		#region DebuggerDisplay

		/// <summary>
		/// Referenced by the DebuggerDisplay attribute, so the debugger shows each property as name
		/// = value, joined by commas.
		/// </summary>
		public string DebuggerDisplay
		{
			get
			{
				string s = CReflectionFunctions.Instance.GetObjectPropertiesValuesAsText(this, " = ", ", ");
				return s;
			}
		}

		#endregion

		#region System.Object Implementation

		public override string ToString()
		{
			string s = CReflectionFunctions.Instance.GetObjectPropertiesValuesAsText(this);
			return s;
		}

		public override bool Equals(object obj)
		{
			bool equals = false;
			CMvStructure mvItem = obj as CMvStructure;

			// A null or non-CMvStructure argument leaves the result false; otherwise doubles are
			// compared exactly, so values that differ only by rounding are unequal.
			if (mvItem != null) equals = 
				   mvItem.MoneyCashPositionMv == MoneyCashPositionMv
				&& mvItem.SecuritiesCashPositionMv == SecuritiesCashPositionMv
				&& mvItem.MoneyFutureFlowsMv == MoneyFutureFlowsMv
				&& mvItem.SecuritiesFutureFlowsMv == SecuritiesFutureFlowsMv
				&& mvItem.OptionsMv == OptionsMv
				&& mvItem.OtherDerivativesMv == OtherDerivativesMv;

			return equals;
		}

		public override int GetHashCode()
		{
			// Casting truncates toward zero, so FullMv 35.9 hashes to 35 and -2.7 to -2; equal
			// structures have equal totals and therefore the same hash.
			int hashCode = (int)FullMv;
			return hashCode;
		}

		#endregion

		#region IPropertiesInfo Members

		public CPropertyInfoCollection PropertiesInfo
		{
			get 
			{
				// Lists five elementary components together with ClassicMv and FullMv;
				// OtherDerivativesMv and the two subtotals are not entries here.
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection(GetType());

				propertiesInfo.Add("MoneyCashPositionMv", "Money Cash Position MV");
				propertiesInfo.Add("MoneyFutureFlowsMv", "Money Future Position MV");

				propertiesInfo.Add("SecuritiesCashPositionMv", "Securities Cash Position MV");
				propertiesInfo.Add("SecuritiesFutureFlowsMv", "Securities Future Position MV");

				propertiesInfo.Add("OptionsMv", "Options MV");
				propertiesInfo.Add("ClassicMv", "Classic MV");
				propertiesInfo.Add("FullMv", "Full MV");

				return propertiesInfo;
			}
		}

		#endregion
	}
}
