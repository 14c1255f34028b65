/*
 * Defines a persisted lookback option trade and the two singleton calculators that value it. The
 * trade stores only its strike type. Both calculators build a CLookbackOptionPayoff whose
 * fixed-strike flag follows that type. They hand it to the path-dependent routine of
 * CTradeAsianOptionMvCalculator, one for full market value and one for the greek named in the
 * market arguments. Market data needs come from the Asian calculator's base path-dependent
 * requirements, and the greeks calculator reuses the value calculator's list.
 */
using static BaseClasses.Functions;
using Raldevel;
using DevExpress.Xpo;
using CovariancesCalculation.TimeSeries;
using StructuredProducts;
using Raldevel.Trades;



namespace Trades
{
	/// <summary>
	/// Stored in the parent trade table, and only members declared in this class are persisted from
	/// it.
	/// </summary>
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclared),
	MapInheritance(MapInheritanceType.ParentTable)]
	public class CTradeLookbackOption : CTradePathDependentOption
	{
		#region enmTradeLookbackOptionProperties
		public new class enmTradeLookbackOptionProperties : enmTradePathDependentOptionProperties
		{
			public static new string[] GetValues()
			{
				return ReflectionFunctions.GetStringEnumValues(
					typeof(enmTradeLookbackOptionProperties));
			}
			public enmTradeLookbackOptionProperties() {}

			/// <summary>
			/// Its text matches the StrikeType property name and the persisted column name.
			/// </summary>
			public static string StrikeType = "StrikeType";
		}
		#endregion

		/// <summary>
		/// Fixed sets IsFixedStrike to true on the payoff, and Floating sets it to false.
		/// </summary>
		public enum enmStrikeType
		{
			Fixed,
			Floating,
		}

		/// <summary>
		/// Mapped to the StrikeType column; since Fixed is the first enum member, it is the value a
		/// new trade starts with.
		/// </summary>
		[Persistent("StrikeType")]
		private enmStrikeType StrikeType_;

		#region CONSTRUCTION

		public CTradeLookbackOption()
		{
		}

		#endregion

		#region PROPERTIES

		public override string Description
		{
			get 
			{ 
				return "Lookback Option";
			}
		}

		public override CPathDependentOptionPayoff PdoPayoff
		{
			get
			{
				// Rebuilt on every read from the current strike type, then passed to
				// SetupPdoPayoff before it is returned.
				CPathDependentOptionPayoff payoff = 
					CTradeLookbackOptionMvCalculator.Instance.GetPayoff(this);
				SetupPdoPayoff(payoff);
				return payoff;
			}
		}
		
		public enmStrikeType StrikeType
		{
			get
			{
				return StrikeType_;
			}
			set
			{
				StrikeType_ = value;
			}
		}

		#endregion
	}

	public class CTradeLookbackOptionMvCalculator : CTradeCalculatorBase
	{
		private static CTradeLookbackOptionMvCalculator Instance_;
		protected CTradeLookbackOptionMvCalculator() {}
		public static CTradeLookbackOptionMvCalculator Instance
		{
			get
			{
				// Created on first access and reused afterwards; the protected constructor keeps
				// code outside derived classes from making further instances.
				if (Instance_ == null) Instance_= new CTradeLookbackOptionMvCalculator();
				return Instance_;
			}
		}

		public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
		{
			return (trade is CTradeLookbackOption);
		}

		public override object Calculate(CTrade trade, CMarketArgumentsValues args)
		{
			// NaN is returned for any trade that is not a lookback option.
			double res = double.NaN;
			if (CanUse(trade, args))
			{
				CTradeLookbackOption option = trade as CTradeLookbackOption;
				CPathDependentOptionPayoff payoff = GetPayoff(option);
				res = CTradeAsianOptionMvCalculator.Instance.CalculateMvOrDeltaForPathDependentOption(
					option, args, payoff, CCalculationsOptions.enmFunctions.FullMV);
			}
			return res;
		}

		public override CMarketDataKeys  GetMarketDataNeeded(CTrade trade, 
			CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			// A null key set is replaced by a new one, and for other trades the keys come back
			// unchanged.
			if (keys == null) keys = new CMarketDataKeys();
			if (CanUse(trade, args))
			{
				CTradePathDependentOption option = trade as CTradePathDependentOption;
				keys = CTradeAsianOptionMvCalculator.Instance.GetBaseMarketDataNeededForPathDependentOption(
					option, keys, args);
			}
			return keys;
		}

		public CPathDependentOptionPayoff GetPayoff(CTradeLookbackOption option)
		{
			// Only the strike-type flag is set here; every other payoff setting keeps the new
			// object's defaults.
			CLookbackOptionPayoff payoff = new CLookbackOptionPayoff();
			payoff.IsFixedStrike	 
				= (option.StrikeType == CTradeLookbackOption.enmStrikeType.Fixed);

			return payoff;
		}
	}

	public class CTradeLookbackOptionGreeksCalculator : CTradeCalculatorBase
	{
		private static CTradeLookbackOptionGreeksCalculator Instance_;
		protected CTradeLookbackOptionGreeksCalculator() {}
		public static CTradeLookbackOptionGreeksCalculator Instance
		{
			get
			{
				if (Instance_ == null) Instance_ =
										   new CTradeLookbackOptionGreeksCalculator();
				return Instance_;
			}
		}

		public override bool CanUse(CTrade trade, CMarketArgumentsValues args)
		{
			return (trade is CTradeLookbackOption);
		}

		public override object Calculate(CTrade trade, CMarketArgumentsValues args)
		{
			double res = double.NaN;
			if (CanUse(trade, args))
			{
				CTradeLookbackOption option = (CTradeLookbackOption) trade;
				CPathDependentOptionPayoff payoff = 
					CTradeLookbackOptionMvCalculator.Instance.GetPayoff(option);
				CGreekVariable greekVariable = args.GreekVariable;
				// A greek variable the trade's asset does not depend on yields 0 without running
				// the pricing routine.
				if (!CCalculationsGreeks.Instance.GreekVariableDependOnAsset(
					greekVariable, trade.Asset))
				{
					res = 0;
				}
				else
				{
					// The greek is turned into a calculation function, so the routine that prices
					// full MV also produces the sensitivity.
					res = CTradeAsianOptionMvCalculator.Instance
						.CalculateMvOrDeltaForPathDependentOption(
						option, args, payoff, 
						CGreekVariable.FromGreekToFunction(greekVariable.Greek));
				}
			}
			return res;
		}

		public override CMarketDataKeys  GetMarketDataNeeded(CTrade trade, 
			CMarketDataKeys keys, CMarketArgumentsValues args)
		{
			// Greeks need the same market data as the value, so the list comes straight from the
			// value calculator, including its null and CanUse handling.
			keys = CTradeLookbackOptionMvCalculator.Instance.GetMarketDataNeeded(
				trade, keys, args);
			
			return keys;
		}
	}
}
