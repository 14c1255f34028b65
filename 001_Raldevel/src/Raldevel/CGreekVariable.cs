/*
 * Pairs a greek with the market object key it is measured against and builds a display name for
 * the pair. The static converters map the five greeks one-to-one onto
 * CCalculationsOptions.enmFunctions and back. Either converter throws ArgumentException for any
 * other value.
 */
using System;

using Raldevel.Curves;
using Settings;
using Raldevel.MarketData;
using Raldevel.Trades;
using DbObjects;


namespace Raldevel
{
	public class CGreekVariable
	{
		#region LifeCycle

		public CGreekVariable()
		{
		}

		#endregion

		#region Properties

		private CMarketObjectKey Key_;
		public CMarketObjectKey Key
		{
			get
			{
				// Creates a price key on first read, so Key never returns null. After Key is set
				// to null, the next read creates a new price key.
				if (this.Key_ == null)
					this.Key_ = CMarketObjectKey.Factory.CreatePriceKey();
				return this.Key_;
			}
			set
			{
				this.Key_ = value;
			}
		}

		private enmGreeks Greek_;
		public enmGreeks Greek
		{
			get
			{
				return this.Greek_;
			}
			set
			{
				this.Greek_ = value;
			}
		}

		public string Name
		{
			get
			{
				string variableName = this.Key.ToString();
				// Theta is named on its own, as "Theta". Every other greek adds the key text in
				// brackets, as in "Delta (" + key + ")".
				string name = this.Greek == enmGreeks.Theta ? this.Greek.ToString() : this.Greek.ToString() + " (" + variableName + ")";
				return name;
			}
		}

		#endregion

		#region Converter

		public static CCalculationsOptions.enmFunctions FromGreekToFunction(enmGreeks greek)
		{
			switch (greek)
			{
				case enmGreeks.Delta:
					return CCalculationsOptions.enmFunctions.Delta;
				case enmGreeks.Gamma:
					return CCalculationsOptions.enmFunctions.Gamma;
				case enmGreeks.Rho:
					return CCalculationsOptions.enmFunctions.Rho;
				case enmGreeks.Theta:
					return CCalculationsOptions.enmFunctions.Theta;
				case enmGreeks.Vega:
					return CCalculationsOptions.enmFunctions.Vega;
			}
			// Reached for any value outside the five handled cases.
			throw new ArgumentException();
		}

		public static enmGreeks FromFunctionToGreek(CCalculationsOptions.enmFunctions function)
		{
			switch (function)
			{
				case CCalculationsOptions.enmFunctions.Delta:
					return enmGreeks.Delta;
				case CCalculationsOptions.enmFunctions.Gamma:
					return enmGreeks.Gamma;
				case CCalculationsOptions.enmFunctions.Rho:
					return enmGreeks.Rho;
				case CCalculationsOptions.enmFunctions.Theta:
					return enmGreeks.Theta;
				case CCalculationsOptions.enmFunctions.Vega:
					return enmGreeks.Vega;
			}
			throw new ArgumentException();
		}

		#endregion

		#region Overrides

		public override string ToString()
		{
			return this.Name;
		}

		#endregion
	}
}
