using System;
using DevExpress.XtraEditors;
using DbObjects;
using Raldevel.Trades;
using Raldevel;
using Raldevel.Curves;

namespace Raldevel
{
	public class CCalculationsCreditMtm
	{
		private static CCalculationsCreditMtm Instance_;

		public CCalculationsCreditMtm()
		{
		}
		public static CCalculationsCreditMtm Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CCalculationsCreditMtm();
				return Instance_;
			}
		}
		public double CreditMtmForward(CTradeForward trade, enmCreditMtmType type, DateTime dateValuation, double price,
										CYieldCurve curvePricing, double ratePricing, CYieldCurve curveDealing, double rateDealing,
										bool asBaseStock)
		{
			double value = 0;
			double forwardPayment = 0;
			// A curve, when given, takes precedence over the flat rate.
			IRate ratePri=  (curvePricing != null) ? (IRate)curvePricing : new CRate(ratePricing);
			IRate rateDea=  (curveDealing != null) ? (IRate)curveDealing : new CRate(rateDealing);

			if (trade.WasCashSettled)
			{
				// Кэш-сеттлед делал, еще не прошла дата фиксинга.
				if (dateValuation < trade.DateCsFixing)
				{
					// After cash settlement only the fixed payment, discounted to the fixing date,
					// is exposure.
					forwardPayment = trade.CsPayment* ((IFactor)ratePri).Factor(dateValuation, trade.DateCsFixing, dateValuation);
					value = CreditMtm(forwardPayment, type);
				}
				// Дата фиксинга уже прошла - ничего больше делать не надо
			}
			else if (trade.IsOpenForward && !trade.IsExercisedOpenForward)
			{
				// Длинный открытый форвард еще не экспербирован.
				// Считать должны, как будто дата выполнения форварда сегодня.
				// но с учетом того, что деньги за форвард заплатят только
				// в его день.
				value = CreditMtmFixedNonCsForward(trade, type, DateTime.Today, price, ratePri, rateDea, asBaseStock);
			}
			else
			{
				// Если деньги за форвард будут отплачены не в день поставки.
				// При расчете кредитной экспозиции деньги за форвард считаем
				// как-будто сторона с ними попрощаться уже успела.
				// При расчете рыночной стоимости это не так как на DateValue
				// задолженность считается уже погашенной.
					value = CreditMtmFixedNonCsForward(trade, type, dateValuation, price, ratePri, rateDea, asBaseStock);
			}
			return value;
		}
		public double CreditMtmFixedNonCsForward(CTradeForward trade, enmCreditMtmType type, DateTime dateValuation, double price,
										IRate ratePricing, IRate rateDealing, bool asBaseStock)
		{
			double value = 0;
			double leg;

			// The asset leg counts only until delivery; for currencies it is discounted by the
			// dealing rate over that period.
			if (dateValuation < trade.DateDelivery)
			{
				leg = (double)trade.GetQuantitySign(asBaseStock) * price;
				if (trade.Asset.Type == enmAssetTypes.Currency || trade.Asset.Type == enmAssetTypes.CurrencyPair)
				{
					// Период DateValuation - DateDelivery
					double DealingFactor = ((IFactor)rateDealing).Factor(dateValuation, trade.DateDelivery, dateValuation);
					leg *= DealingFactor;
				}
				value+= CreditMtm(leg, type);
			}
			// The payment leg has the opposite sign to the quantity and counts only until the
			// value date.
			if (dateValuation < trade.DateValue)
			{
				leg = -1d * trade.QuantitySign * trade.Price * ((IFactor)ratePricing).Factor(dateValuation, trade.DateValue, dateValuation);
				value+= CreditMtm(leg, type);
			}
			return value;
		}
		// Кредитна экспозиция сделки
		public double CreditMtm(double value, enmCreditMtmType type)
		{
			double creditMtm= 0;
		
			if (type == enmCreditMtmType.Bank && value > 0) creditMtm= value;
			else if (type == enmCreditMtmType.Ctpt && value < 0) creditMtm= value;
			else if (type == enmCreditMtmType.Both) creditMtm = value;
			return creditMtm;
		}
		//Возвращает кредитную экспозицию для опционной сделки в зависимости от указанного типа экспозиции.
		public double CreditMtmOption(CTradeOption	trade, enmCreditMtmType type, DateTime dateValuation, double price,
										CYieldCurve curvePricing, double ratePricing, CYieldCurve curveDealing, double rateDealing,
										CYieldCurve ivCurve, double volatility, bool asBaseStock)
		{
			double premium = 0;
			double value = 0;

			// The dealing rate acts as the foreign rate for currency pairs only; for other assets
			// the carry is the pricing rate alone.
			if (!(trade.Asset is CCurrencyPair))
			{
				rateDealing = 0;
				curveDealing = null;
			}

			IRate ratePri=  (curvePricing != null) ? (IRate)curvePricing : new CRate(ratePricing);
			IRate rateDea=  (curveDealing != null) ? (IRate)curveDealing : new CRate(rateDealing);

			if (trade.WasCashSettled)
			{
				// был кэш-сеттлед. Если еще не прошла дата фиксинга
				if (dateValuation < trade.DateCsFixing)
				{
					premium = trade.CsPayment * ((IFactor)ratePri).Factor(dateValuation, trade.DateCsFixing, dateValuation);
					value = CreditMtm(premium, type);
				}
				// дата фиксинга уже прошла
			}
			else
			{
				if(trade.IsExercisedOrExpired(dateValuation))
					value = 0;
				else
				{
					double time = trade.TimeToExpiry(dateValuation);
					double days = trade.DaysToExpiry(dateValuation);
					// The volatility curve, when given, replaces the flat volatility and is read
					// at days to expiry.
					if (ivCurve != null) volatility= ivCurve[days];

					double strikeContract = trade.StrikeContract;
					// Puts the strike on a per-unit-of-base basis to match the price when
					// asBaseStock is set.
					if (asBaseStock) strikeContract/= trade.AssetQuantityBase;

					double riskFreeRate= ratePri.Rate(dateValuation, trade.DateExpiry);
					double dividendRate= rateDea.Rate(dateValuation, trade.DateExpiry);
					double b= riskFreeRate - dividendRate;
					
					premium = CCalculations.Instance.CalculationsOptions.Premium (
						trade.Asset, trade.IsCall, trade.IsEuropean,
						strikeContract, dateValuation, trade.DateExpiry,
						volatility, price, b, 0, Log.COperationLogSimple.Empty);
					premium *= trade.GetQuantitySign(asBaseStock);
				
					value = CreditMtm(premium, type);
				}
			}
			// Если дата оплаты премии еще не наступила, 
			// надо посчитать стоимость на нее и добавить в МтМ сделки.
			if (CCalculationsDateTime.Instance.BusinessDaysBetweenDates(dateValuation, trade.DatePremium) > 3)
			{
				double forwardPremium = trade.PremiumTotal;
				forwardPremium *= ((IFactor)ratePri).Factor(dateValuation, trade.DatePremium, dateValuation);
				// The premium flows against the trade direction.
				forwardPremium *= -trade.Sign;
				value += CreditMtm(forwardPremium, type);
			}
			return value;
		}
	}
}
