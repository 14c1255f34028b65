namespace Raldevel
{
	using System;
	using System.Collections;
	using DbObjects;
	using Log;
	using Raldevel.Curves;
	using Raldevel.MarketData;

	/// <summary>
	/// Entry point to the calculation classes (date and time, options, flows, forwards, portfolio,
	/// greeks) and to the helpers they share: cash flows of an asset, rates and volatilities read
	/// from market objects, and the position of a flow in time.
	/// </summary>
	public class CCalculations
	{
		#region Variables

		private static CCalculations						Instance_;

		#endregion

		#region Construction & Destruction

		public CCalculations()
		{
		}

		#endregion

		#region Properties

		public static CCalculations Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CCalculations();

				return Instance_;
			}
		}

		public CCalculationsDateTime CalculationsDateTime
		{
			get { return CCalculationsDateTime.Instance; }
		}

		/// <summary>
		/// The options library in use (CCalculationsOptions.Instance), which the calculation
		/// settings may switch.
		/// </summary>
		public CCalculationsOptions CalculationsOptions
		{
			get { return CCalculationsOptions.Instance; }
		}

		public CCalculationsFlows CalculationsFlows
		{
			get { return CCalculationsFlows.Instance; }
		}

		public CCalculationsForwards CalculationsForwards
		{
			get { return CCalculationsForwards.Instance; }
		}

		public CCalculationsPortfolio CalculationsPortfolio
		{
			get { return CCalculationsPortfolio.Instance; }
		}

		/// <summary>
		/// The greeks calculator in use (analytical or numerical, see CCalculationsGreeks.Instance).
		/// </summary>
		public CCalculationsGreeks CalculationsGreeks
		{
			get { return CCalculationsGreeks.Instance; }
		}

		#endregion

		#region Cash flows

		/// <summary>
		/// Cash flows paid by the asset: the dividends of a stock, the coupons and the redemption
		/// of a bond; any other asset pays none (empty collection).
		/// </summary>
		public ICollection GetCashFlows(CAsset asset)
		{
			ICollection result;
			if (asset is CStock)
				result = ((CStock)asset).DividendsCashFlows;
			else if (asset is CBond)
				result = ((CBond)asset).CashFlows.Collection;
			else
				result = new ArrayList();
			return result;
		}

		/// <summary>
		/// Cash flows of the asset that fall after dateFrom and on or before dateTill, in date
		/// order.
		/// </summary>
		public CCashFlow[] GetCashFlows(CAsset asset, DateTime dateFrom, DateTime dateTill)
		{
			ArrayList result = new ArrayList();
			foreach (CCashFlow cashFlow in GetCashFlows(asset))
			{
				if (IsDateBetweenDates(cashFlow.Date, dateFrom, dateTill))
					result.Add(cashFlow);
			}
			CCashFlow[] cashFlows = (CCashFlow[])result.ToArray(typeof(CCashFlow));
			Array.Sort(cashFlows, delegate(CCashFlow a, CCashFlow b) { return a.Date.CompareTo(b.Date); });
			return cashFlows;
		}

		/// <summary>
		/// Sum of the present values on dateDiscount of the cash flows that fall between dateFrom
		/// and dateTill (after the earlier date, on or before the later one; the two dates may come
		/// in either order). Flows after dateDiscount are discounted with the factor, the others
		/// count at their quantity (see CCashFlow.Pv).
		/// </summary>
		public double DiscountedCashFlows(ICollection cashFlows, DateTime dateDiscount, DateTime dateFrom, DateTime dateTill, IFactor factor)
		{
			double result = 0.0;
			if (cashFlows == null)
				return result;
			foreach (CCashFlow cashFlow in cashFlows)
			{
				if (IsDateBetweenDates(cashFlow.Date, dateFrom, dateTill))
					result += cashFlow.Pv(dateDiscount, factor);
			}
			return result;
		}

		private bool IsDateBetweenDates(DateTime date, DateTime dateOne, DateTime dateTwo)
		{
			DateTime dateFrom = dateOne <= dateTwo ? dateOne : dateTwo;
			DateTime dateTill = dateOne <= dateTwo ? dateTwo : dateOne;
			bool result = date > dateFrom && date <= dateTill;
			return result;
		}

		#endregion

		#region Market objects

		/// <summary>
		/// The rate of a percent market object (CPercent: its curve or its flat value); any other
		/// market object gives a flat rate of its middle value. A null key (a flow that is not
		/// forward needs no rate, see GetNeededPercent) gives a flat rate of 0.
		/// </summary>
		public IRate GetRate(CMarketObjectKey percentKey, CMarketData marketData)
		{
			if (percentKey == null)
				return new CRate(0.0);
			CMarketObject mo = marketData.GetMarketObject(percentKey);
			IRate rate = GetRate(mo);
			return rate;
		}

		/// <summary>
		/// The rate of the market object for the period from dateCurrent to dateTill.
		/// </summary>
		public double GetRate(CMarketObject rateMo, DateTime dateCurrent, DateTime dateTill)
		{
			double rate = GetRate(rateMo).Rate(dateCurrent, dateTill);
			return rate;
		}

		private IRate GetRate(CMarketObject mo)
		{
			IRate rate = mo as IRate;
			if (rate == null)
				rate = new CRate(mo.Middle);
			return rate;
		}

		/// <summary>
		/// Volatility of a volatility market object: interpolated on its surface for the expiry
		/// and the moneyness of price and strike, when it has a surface and the calculation
		/// settings allow surfaces; otherwise its middle value.
		/// </summary>
		public double GetVolatility(CMarketObject mo, DateTime dateCurrent, DateTime dateExpiry, double priceCurrent,
			double strike, COperationLogSimple opl)
		{
			double volatility;
			CVolatility vol = mo as CVolatility;
			if (vol != null && vol.HasSurface && App.ApplicationSettings.CalculationSettings.UseVolatilitySurfacesForMvCalculation)
			{
				volatility = vol.Surface.GetInterpolatedVolatility(dateCurrent, dateExpiry, priceCurrent, strike, opl);
			}
			else
			{
				volatility = mo.Middle;
				opl.Add("Volatility = {0}", volatility);
			}
			return volatility;
		}

		#endregion

		#region Flows and dates

		/// <summary>
		/// A flow is forward when its date is later than the valuation date (the present moment
		/// when isCurrent).
		/// </summary>
		public bool IsForwardFlow(DateTime date, bool isCurrent, CFlow flow)
		{
			bool result = CalculationsDateTime.IsFirstDateGreater(flow.Date, date, isCurrent);
			return result;
		}

		/// <summary>
		/// A flow is past when it is not forward at the valuation date.
		/// </summary>
		public bool IsPastFlow(CDateCurrent valuationDate, CFlow flow)
		{
			bool result = !IsForwardFlow(valuationDate.Date, valuationDate.IsCurrent, flow);
			return result;
		}

		/// <summary>
		/// True when the flow falls after dateFrom and on or before dateTill (the present moment
		/// when dateTillIsCurrent).
		/// </summary>
		public bool IsFlowBetweenDates(CFlow flow, DateTime dateFrom, DateTime dateTill, bool dateTillIsCurrent)
		{
			bool result = flow.Date > dateFrom &&
				!CalculationsDateTime.IsFirstDateGreater(flow.Date, dateTill, dateTillIsCurrent);
			return result;
		}

		#endregion
	}
}
