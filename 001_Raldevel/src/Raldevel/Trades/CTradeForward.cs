/*
 * Models a forward trade persisted through XPO in the parent trade table. It covers an
 * open-forward variant tracked by an exercise date and an optional link to an option trade. Market
 * value, delta and time to expiry are computed from the price, the rate and the trade's dates,
 * while credit MTM is delegated to a shared calculator. Flows chooses between fixed-forward,
 * cash-settled and spot-dated flows according to the open-forward, exercise and cash-settlement
 * state.
 */
namespace Raldevel.Trades
{
	using System;
	using System.Collections;
	using System.ComponentModel;

	using Raldevel;
	using Raldevel.Curves;
	using Raldevel.MarketData;

	using DbObjects;

	using static BaseClasses.Functions;

	using DevExpress.Xpo;

	using DraroVel;

	/// <summary>
	/// Summary description for CTradeForward.
	/// </summary>
	[Serializable, MapInheritance(MapInheritanceType.ParentTable), DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CTradeForward : CTrade
	{
        #region Static Members.

        /// <summary>
        /// Forward property names added to the trade property names. GetValues hands this type to
        /// the reflection helper, and the type info builds its editing rights from the result.
        /// </summary>
        public class enmTradeForwardProperties : CTrade.enmTradeProperties
        {
            #region Static values.

            public static string[] GetValues()
            {
                return ReflectionFunctions.GetStringEnumValues(typeof(enmTradeForwardProperties));
            }

            #endregion Static values.

            #region Enum values.

            public static string	PriceContract		= "PriceContract";
            public static string	PriceDirty          = "PriceDirty";

            #endregion Enum values.
        }

        public CTradeForward() {}

        #endregion Static Members.

		#region Private fields.

		[Persistent("DateDeliveryOriginal")]			private DateTime DateDeliveryOriginal_;
		[Persistent("DateValueOriginal")]				private DateTime DateValueOriginal_;
		[Persistent("PriceContractOriginal")]			private double PriceContractOriginal_;
		[Persistent("AccruedOriginal")]					private double AccruedOriginal_;

	    [Persistent("OpenForwardRatePricing")]			private double OpenForwardRatePricing_;
        [Persistent("OpenForwardRateDealing")]			private double OpenForwardRateDealing_;

        [Persistent("IsOpenForward")]					private bool IsOpenForward_ = false;
        /// <summary>
        /// Starts at the null date, which IsExercisedOpenForward reads as not yet exercised.
        /// </summary>
        [Persistent("DateExerciseOpenForward")]			private DateTime DateExerciseOpenForward_ = CNullObjects.Instance.NullDate;

        /// <summary>
        /// Stored under the column LinkedTradeId; ShownLinkedTrade and the type info's cancel, undo
        /// and rights checks all read it.
        /// </summary>
        [Persistent("LinkedTradeId")]					private CTradeOption LinkedTrade_;

        #endregion Private fields.

		#region Properties.
   
        public override string Description
        {
            get
            {
                string Description = "Forward";
                if (IsOpenForward) Description = "Open Forward"; 
                return Description;
            }
        }

        [Category("Open Forward")]
        public bool IsOpenForward
        {
            get { return IsOpenForward_; }
            set { IsOpenForward_ = value; }
        }
   
        [Category("Open Forward")]
        public DateTime DateExerciseOpenForward
        {
            get { return SetDate(DateExerciseOpenForward_); }
            set { DateExerciseOpenForward_ = value; }
        }
        
        [Category("Open Forward")]
        public bool IsExercisedOpenForward
        {
            get { return !IsNullDate(DateExerciseOpenForward); }
        }

        [Category("Open Forward")]
        public DateTime DateDeliveryOriginal 
		{ 
			get { return DateDeliveryOriginal_; } 
			set { DateDeliveryOriginal_ = value; } 
		}
		
		[Category("Open Forward")]
		public DateTime DateValueOriginal 
		{ 
			get { return DateValueOriginal_; } 
			set { DateValueOriginal_ = value; } 
		}
		
		public double PriceContractOriginal 
		{ 
			get { return PriceContractOriginal_; } 
			set { PriceContractOriginal_ = value; } 
		}
		
		public double AccruedOriginal 
		{ 
			get { return AccruedOriginal_; } 
			set { AccruedOriginal_ = value; } 
		}
		
		public double OpenForwardRatePricing 
		{ 
			get { return OpenForwardRatePricing_; } 
			set { OpenForwardRatePricing_ = value; } 
		}
		
		public double OpenForwardRateDealing 
		{ 
			get { return OpenForwardRateDealing_; } 
			set { OpenForwardRateDealing_ = value; } 
		}
		
		public CTradeOption LinkedTrade
		{
			get { return LinkedTrade_; }
			set { LinkedTrade_ = value; }
		}
		
		public string ShownLinkedTrade
		{
			// Display text for the linked option's Id, or "n. a." when there is none.
			get { return (LinkedTrade == null) ? "n. a." : LinkedTrade.Id.ToString(); }
		}

		public override bool BeforeRemove()
		{
			// The link to the option is dropped first, so the removed forward no longer references
			// it.
			LinkedTrade = null;
			return true;
		}

        #endregion Properties.

		#region Methods.

		// ------ MV and Delta ------
		public override double Mv(System.DateTime dateValuation, double price, double rate, double iv)
		{
			// The value is the asset leg, QuantitySign times price, plus the payment. The payment
			// is discounted from DateValue only while that date is still ahead. Example:
			// QuantitySign 100, price 1.2 and Payment -115 with a factor of 0.99 give 120 - 113.85
			// = 6.15.
			double TotalMv = 0.0;
			
			TotalMv += QuantitySign * price;
			
			double CurrentValue = 0.0;
			if (dateValuation < DateValue)
			{
				CRate R = new CRate(rate);
				double CashFactor = R.Factor(DateValue, dateValuation);
				CurrentValue = Payment * CashFactor;
			} else CurrentValue = Payment;
			TotalMv += CurrentValue;
			
			return TotalMv;
		}
		
		public override double CreditMtm(System.DateTime dateValuation, double price,	double rate, double volatility, bool asBaseStock)
		{
			// The curve is passed as null and volatility is dropped.
			return CreditMtm(dateValuation, price, null, rate, asBaseStock);
		}

		public override double CreditMtm(enmCreditMtmType type, System.DateTime dateValuation, double price, CYieldCurve curvePricing, double ratePricing, CYieldCurve curveDealing, double rateDealing, CYieldCurve ivCurve, double volatility, bool asBaseStock)
		{
			// ivCurve and volatility are not forwarded; the shared calculator receives the forward
			// itself together with the pricing and dealing inputs.
			double R = CCalculationsCreditMtm.Instance.CreditMtmForward(this, type, dateValuation, price, curvePricing, ratePricing, curveDealing, rateDealing, asBaseStock);
			return R;
		}

		private double CreditMtm(System.DateTime dateValuation, double price,	CYieldCurve curve, double rate,	bool asBaseStock)
		{
			// Both MTM types are requested, with no dealing curve and a zero dealing rate.
			return CreditMtm(enmCreditMtmType.Both, dateValuation, price, curve, rate, /*curveDealing*/null, /*rateDealing*/0.0, /*ivCurve*/null, /*volatility*/0.0, asBaseStock);
		}

        public override double Delta(System.DateTime dateValuation, double price, double rate, double volatility, bool asBaseStock)
		{
			double Delta = 0.0;

			// DateDelivery is used rather than DateValue, so that forwards
			// between CS dates are handled.
			if (!WasCashSettled && dateValuation < DateDelivery)
			{
				// For a currency pair, delta is the rate factor from DateDelivery back to the
				// valuation date; for any other asset it is 1. The buy or sell sign is applied
				// afterwards.
				if (Asset is CCurrencyPair)
				{
					CRate CashRate = new CRate(rate);
					Delta = CashRate.Factor(DateDelivery, dateValuation);
				} else Delta = 1.0;
				return Delta * GetQuantitySign(asBaseStock);
			} else return 0;
		}

		/// <summary>
		/// Years from the valuation date to the delivery date; zero for cash settled or delivered trades.
		/// </summary>
		/// <param name="dateValuation"></param>
		/// <returns></returns>
		public double TimeToExpiry(System.DateTime dateValuation)
		{
			// Whole days to delivery divided by 365, e.g. 73 days gives 0.2; TimeSpan.Days drops
			// partial days. Cash-settled trades and dates on or after delivery give 0.
			if (WasCashSettled)
			{
				return 0;
			}
			else if (dateValuation < DateDelivery)
			   return (DateDelivery - dateValuation).Days / 365.0;
			else return 0;
		}

		// ------ Flows ------

		public override System.Collections.ICollection Flows(System.DateTime date)
		{
            // Stays empty when the trade is not concluded at the date.
            ArrayList Flows = new ArrayList();
			if (IsConcluded(date))
			{
                // A plain forward gives the fixed delivery and payment flows, unless it is a CS
                // trade that was cash settled, which gives the cash-settled flows.
                if (!IsOpenForward && !IsCsTrade)
                {
                    Flows = new ArrayList(FlowsFixedForward(date));
                }
                else if (!IsOpenForward && IsCsTrade)
                {
                    if (WasCashSettled) Flows = new ArrayList(FlowsCashSettledTrade(date));
                    else Flows = new ArrayList(FlowsFixedForward(date));
                }
                else if (IsOpenForward)
                {
                    // An exercised open forward follows the same fixed or cash-settled choice, but
                    // only from its exercise date onward; before that date it has no flows.
                    if (IsExercisedOpenForward)
                    {
                        if (DateExerciseOpenForward <= date)
                        {
                            if (!IsCsTrade) Flows = new ArrayList(FlowsFixedForward(date));
                            else
                            {
                                if (WasCashSettled) Flows = new ArrayList(FlowsCashSettledTrade(date));
                                else Flows = new ArrayList(FlowsFixedForward(date));
                            }
                        }
                    }
                    else
                    {
                        // An unexercised open forward places both flows at the spot date,
                        // DaysToSpot calendar days after the given date; with 2 days to spot both
                        // flows fall two days later.
                        int DaysToSpot = Asset.DaysToSpot;
                        DateTime DateSpot = date.AddDays(DaysToSpot);
                        Flows = new ArrayList(FlowsFixedForward(date, DateSpot, DateSpot));
                    }
                }
			}
			return Flows;
		}

		protected System.Collections.ICollection FlowsFixedForward(System.DateTime date)
		{
			// Uses the trade's own value and delivery dates; the three-argument form lets open
			// forwards substitute the spot date.
			ICollection Collection = FlowsFixedForward(date, DateValue, DateDelivery);
			return Collection;
		}

		protected System.Collections.ICollection FlowsFixedForward(System.DateTime date, System.DateTime dateValue, System.DateTime dateDelivery)
		{
			ArrayList FlowCollection = new ArrayList();
			
			// There are no flows before the trade date. After it, the delivery flow carries
			// QuantitySign units of the asset at the delivery date, and the value flow carries
			// Payment in the payment currency at the value date.
			if (DateTrade <= date)
			{
				// Forward's fixed part
				CAssetFlow FlowFixedPart	= CreateFlow(dateDelivery, QuantitySign, Asset, enmTradeFlowTypes.Delivery);
				CAssetFlow FlowDollarPayment= CreateFlow(dateValue, Payment, CurrencyPayment, enmTradeFlowTypes.Value); 

				// Adding to flows collection
				FlowCollection.Add(FlowFixedPart);
				FlowCollection.Add(FlowDollarPayment);
			}
			return FlowCollection;
		}

		/// <summary>
		/// Shows trade's main properties on one line.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Index 0 is the " | " separator, so the text reads Id | Description | Buy | Quantity
			// | Asset @ PriceContract | CurrencyPrice | Trade date | Delivery date | Value date.
			string Format = "{1}{0}{2}{0}{3}{0}{4}{0}{5} @ {6}{0}{7}{0}Trade {8}{0}Delivery {9}{0}Value {10}";
			object[] ObjectArray = new object[] {  " | ", Id, Description, 
                IsBuy ? "Buy" : "Sell", 
				Quantity, Asset, PriceContract, CurrencyPrice, 
				DateTrade, DateDelivery, DateValue
			}; 
			return string.Format(Format, ObjectArray);
		}
		
		#endregion Methods.
	}
}
