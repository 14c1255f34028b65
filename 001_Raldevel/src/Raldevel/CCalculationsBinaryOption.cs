/*
 * Values cash-or-nothing binary options and their Greeks from closed-form expressions built on
 * COption's nd2, fd2 and d1. Call and put share the parameter logging and, at exactly zero expiry,
 * an optional intrinsic-value branch controlled by application settings; otherwise the put is
 * obtained from the call by parity. The Greeks swap a zero time for a tiny positive value so the
 * formulas can divide by it. The second class is a lazily created bond calculator. It builds
 * coupon periods from the issue date and the sorted coupons, uses them for accrued interest and
 * clean/dirty conversion, and finds yield to maturity by bisection on Price. Dates are checked
 * against issue and maturity unless EnableValidation is turned off.
 */
using System;
using Raldevel;
using Log;
using DbObjects;

namespace Raldevel
{
	public abstract class CCalculationsBinaryOption
	{
		public static double CashOrNothingValue(bool isCall, double payment, double yearsToExpiry, double strike, 
									double price, double volatility, double rate)
		{
			double option = isCall ? 
				CashOrNothingCall(payment, yearsToExpiry, strike, price, volatility, rate) :
				CashOrNothingPut(payment, yearsToExpiry, strike, price, volatility, rate);

			return option;
		}

		public static double CashOrNothingCall(double payment, double yearsToExpiry, double strike, 
									double price, double volatility, double rate)
		{
			// The overload without a log writes to COperationLogSimple.Empty.
			return CashOrNothingCall(payment, yearsToExpiry, strike, price, volatility, rate, 
				Log.COperationLogSimple.Empty);
		}
		public static double CashOrNothingCall(double payment, double yearsToExpiry, double strike, 
									double price, double volatility, double rate, Log.COperationLogSimple opl)
		{			
			opl.Add("Calculating value of cash-or-nothing binary Call option.");
			LogParameters(opl, true, strike, payment, yearsToExpiry, volatility, price, rate);			

			double option;

			//tempo = 0 -> retorna o valor intrinseco da opção
			if((yearsToExpiry==0) && App.ApplicationSettings.CalculationSettings.ReturnIntrinsicOptionValueWhenZeroTimeToExpiry)
			{
				// Reached only when expiry is exactly zero and the setting is on; with the setting
				// off, zero time goes through the formula below.
				AddIntrinsicValueMessage(opl);
				// A price equal to the strike pays nothing: with strike 100, price 100 gives 0 and
				// price 101 gives the full payment.
				option = (price<=strike? 0: payment);
			}
			else
			{
				// e^(-r·T): with rate 0.1 and one year the factor is about 0.9048.
				double interestFactor = GetDiscountFactor(rate, yearsToExpiry);

				// A zero strike makes the payment certain, so the value is the discounted payment;
				// payment 10 at factor 0.9048 gives 9.048.
				if(strike == 0)
					option = interestFactor * payment;
				else
				{
					double mi = COption.nd2(price, 	strike, volatility, yearsToExpiry, rate);
					option = interestFactor * mi * payment;
				}
			}

			opl.Add("Binary option value = {0}", option);

			return option;
		}

		
		public static double CashOrNothingPut(double payment, double yearsToExpiry, double strike, 
									double price, double volatility, double rate)
		{
			return CashOrNothingPut(payment, yearsToExpiry, strike, price, volatility, rate, 
				Log.COperationLogSimple.Empty);
		}


		public static double CashOrNothingPut(double payment, double yearsToExpiry, double strike, 
									double price, double volatility, double rate, Log.COperationLogSimple opl)
		{ 
			opl.Add("Calculating value of cash-or-nothing binary Put option.");
			LogParameters(opl, false, strike, payment, yearsToExpiry, volatility, price, rate);						

			double option;

			//tempo = 0 -> retorna o valor intrinseco da opção
			if((yearsToExpiry==0) && App.ApplicationSettings.CalculationSettings.ReturnIntrinsicOptionValueWhenZeroTimeToExpiry)
			{
				AddIntrinsicValueMessage(opl);
				// A price equal to the strike also pays nothing for the put.
				option = (price>=strike? 0: payment);
			}
			else
			{
				// Parity: put equals discounted payment minus call, so 9.048 minus a call of 5.0
				// gives 4.048. The inner call is valued without the log, so its steps do not
				// appear in opl.
				double dsc = (GetDiscountFactor(rate, yearsToExpiry) * payment);
				double call = CashOrNothingCall(payment, yearsToExpiry, strike, price, volatility, rate);
				option = dsc - call;
			}

			opl.Add("Binary option value = {0}", option);

			return option;			
		}



	
		
		/// <summary>
		/// The comparisons are strict, so a price equal to the strike returns 0 for both call and
		/// put.
		/// </summary>
		public static double IntrinsicValue(bool isCall, double strike, double price, double cashFlow)
		{
			double returnValue = 0.0;

			if(isCall)
			{			
				if(price > strike) 
					returnValue = cashFlow; //payoff igual independente se é Binary Cash or Nothing ou Asset or Nothing.
			}
			else
			{
				if(price < strike)	
					returnValue = cashFlow; //payoff igual independente se é Binary Cash or Nothing ou Asset or Nothing.			
			}

			return returnValue;
		}




		private static double GetDiscountFactor(double rate, double yearsToExpiry)
		{
			double factor = Math.Exp(- rate * yearsToExpiry);
			return factor;
		}		
		
		
		public static double CashOrNothingDelta(bool isCall, double payment, double yearsToExpiry, double strike, double price, double volatility, double rate)
		{			
			double delta;

			// A zero strike returns zero delta without evaluating the formula.
			if(strike==0)
				delta = 0.0;
			else
			{						
				// The discount is taken before the zero-time substitution, so at T = 0 it is
				// exactly 1. Gamma and vega take it after the substitution.
				double discount = GetDiscountFactor(rate, yearsToExpiry); 

				// This is a zero-time to expiry case:
				if(yearsToExpiry == 0)				
					yearsToExpiry = Math.Pow(10, -10);
					
				
				double fd2 = COption.fd2(price, strike, volatility, yearsToExpiry, rate);				
				// delta = discount·fd2 / (σ·S·√T), then scaled by the payment and negated for
				// puts.
				delta = discount * fd2 / (volatility*price*Math.Pow(yearsToExpiry, 0.5));				
				delta *= payment;
				

				if (!isCall)    // PUT 
					delta = -delta;				
			}

			return delta;			
		}


		public static double CashOrNothingGamma(bool isCall, double payment, double yearsToExpiry, double strike, double price, double volatility, double rate)
		{
			double gamma;

			if(strike==0)
				gamma = 0.0;
			else
			{			
				if(yearsToExpiry == 0)				
					yearsToExpiry = 0.0000000001;

				double discount = GetDiscountFactor(rate, yearsToExpiry); 

				double fd2 = COption.fd2(price, strike, volatility, yearsToExpiry, rate);				
				// gamma = discount·d1·fd2 / (σ²·S²·T)·payment; the sign is flipped for calls, not
				// puts.
				double d1 = COption.d1(price, strike, volatility, yearsToExpiry, rate);	

				// gamma: this works for negative yearsToExpiry as well. 
				gamma = discount * d1 * fd2 / (volatility*volatility*price*price*yearsToExpiry);				
				gamma *= payment;

				if (isCall)    // CALL
					gamma = - gamma;
			}
			
			return gamma;		
		}

		
		public static double CashOrNothingVega(bool isCall, double payment, double yearsToExpiry, double strike, double price, double volatility, double rate)
		{			
			double vega;

			if(strike==0)
				vega = 0.0;
			else
			{			
				if(yearsToExpiry == 0)				
					yearsToExpiry = 0.0000000001;

				double discount = GetDiscountFactor(rate, yearsToExpiry); 
				double fd2 = COption.fd2(price, strike, volatility, yearsToExpiry, rate);
				double d1 = COption.d1(price, strike, volatility, yearsToExpiry, rate);
			
				// vega = −discount·fd2·d1 / σ, negated for puts. Dividing by 100 then expresses it
				// per one-hundredth of volatility.
				vega = (-discount*fd2*d1/volatility);				

				if (!isCall)    // PUT 
					vega = -vega;

				vega *= payment / 100;
			}
			
			return vega;	
		}


		public static double CashOrNothingTheta(bool isCall, double payment, double yearsToExpiry, double strike, double price, double volatility, double rate)
		{
			// Unlike delta, gamma and vega, theta replaces a zero strike with a tiny positive
			// value instead of returning zero.
			if(strike == 0)
				strike = 0.0000001;

			if(yearsToExpiry == 0)				
				yearsToExpiry = 0.0000000001;


			double theta;

			double discount = GetDiscountFactor(rate, yearsToExpiry);
			double nd2 = COption.nd2(price, strike, volatility, yearsToExpiry, rate);
			double fd2 = COption.fd2(price, strike, volatility, yearsToExpiry, rate);
			double d1 = COption.d1(price, strike, volatility, yearsToExpiry, rate);

			//formula de theta reduzida por mim
			theta = rate * discount * (isCall ? nd2 : 1 - nd2)
					+ (double)(isCall?1:-1) * (discount * fd2 * ((d1 / (2 * yearsToExpiry)) - ((rate - 0) / (volatility * Math.Sqrt(yearsToExpiry)))));

			// Dividing by DaysInYear turns the yearly rate of change into a per-day figure, scaled
			// by the payment.
			theta *= payment / CCalculationsDateTime.Instance.DaysInYear; // multiply by payment. I don't know why.

			return theta;	
		}

		
		public static double CashOrNothingRho(bool isCall, double payment, double yearsToExpiry, 
			double strike, double price, double volatility, double rate)
		{
			// Rho has no zero-strike guard; only the time is adjusted.
			if(yearsToExpiry == 0)				
				yearsToExpiry = 0.0000000001;

			double discount = GetDiscountFactor(rate, yearsToExpiry); 
			double nd2 = COption.nd2(price, strike, volatility, yearsToExpiry, rate);
			double fd2 = COption.fd2(price, strike, volatility, yearsToExpiry, rate);
			double d1 = COption.d1(price, strike, volatility, yearsToExpiry, rate);

			//formula de rho reduzida por mim
			double rho = -yearsToExpiry * discount * (isCall ? nd2 : 1 - nd2)
				+ (double)(isCall ? 1 : -1) * Math.Sqrt(yearsToExpiry) / volatility * discount * fd2;

			// Scaled by the payment and expressed per one-hundredth of the rate.
			rho *= (payment / 100);

			return rho;	
		}

		protected static void LogParameters(Log.COperationLogSimple opl, bool isCall, double strike, double payment, 
			double yearsToExpiry, double volatility, double price, double rate)
		{
			opl.Add("Binary Option Parameters: {0}, Strike = {1}, Payment = {2}, Years to Expiry = {3}.", 
				isCall ? "Call" : "Put", strike, payment, yearsToExpiry);

			opl.Add("Market data variables values: Volatility = {0}, Base Asset Price = {1}, % Rate = {2}", 
				volatility, price, rate);
		}

		protected static void AddIntrinsicValueMessage(Log.COperationLogSimple opl)
		{
			opl.Add("Years to expiry = 0; returning intrinsic option value.");
		}
	}





	public class CCalculationsBonds
	{
		#region Construction and destruction

		public CCalculationsBonds()
		{
		}


		/// <summary>
		/// Created on first access to Instance; the public constructor still allows separate
		/// instances.
		/// </summary>
		private static CCalculationsBonds Instance_;

		public static CCalculationsBonds Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CCalculationsBonds();


				return Instance_;
			}
		}
		#endregion
		#region Bond functions

		#region Prices

		public double AccruedInterest(CBond bond, DateTime dateDelivery)
		{
			double accrued = 0;

			System.Collections.ICollection periods = GetCouponPeriods(bond);

			// The first period that includes the delivery date supplies the accrued interest; if
			// no period includes it, 0 is returned. Unlike AccruedDays, the date is not validated
			// here.
			foreach(CCouponPeriod period in periods)
			{
				if(period.IncludesDate(dateDelivery))
				{
					accrued = period.AccruedInterest(dateDelivery);
					break;
				}
			}				

			return accrued;
		}



		public double DirtyPrice(CBond bond, DateTime dateDelivery, double cleanPrice)
		{			
			// With a clean price of 98.5 and accrued interest of 1.2, the dirty price is 99.7.
			double accruedInterest = AccruedInterest(bond, dateDelivery);
			double dirtyPrice = cleanPrice + accruedInterest;
			return dirtyPrice;
		}


		public double CleanPrice(CBond bond, DateTime dateDelivery, double dirtyPrice)
		{							
			double accruedInterest = AccruedInterest(bond, dateDelivery);
			double cleanPrice = dirtyPrice - accruedInterest;
			return cleanPrice;
		}


		#endregion
		#region coupon periods and accrued days

		public CCouponPeriod[] GetCouponPeriods(CBond bond)
		{
			System.Collections.ArrayList couponsOrdered = 
				new System.Collections.ArrayList((System.Collections.ICollection)bond.Coupons); 

			// Order matters because each period starts at the previous coupon's date and only the
			// first starts at issue. Coupons at dates A and B give the periods issue→A and A→B.
			couponsOrdered.Sort();
			

			System.Collections.ArrayList periods = new System.Collections.ArrayList();

			DateTime dateStart = bond.DateIssue;

			foreach(CCoupon coupon in couponsOrdered)
			{
				CCouponPeriod period = new CCouponPeriod(dateStart, coupon.Date, coupon.Quantity);
				dateStart=coupon.Date;

				periods.Add(period);
			}	

			return (CCouponPeriod[])periods.ToArray(typeof(CCouponPeriod));
		}


		public int AccruedDays(CBond bond, DateTime date)
		{
			ValidateDate(bond, date);

			int days = 0;

			System.Collections.ICollection periods = GetCouponPeriods(bond);
			
			foreach(CCouponPeriod period in periods)
			{
				if(period.IncludesDate(date))
				{
					days = period.AccruedDays(date);
					break;
				}
			}

			return days;
		}



		#endregion
		#region prices, ytm and duration

		public double Price(CBond bond, DateTime date, Raldevel.Curves.IRate rate)
		{
			ValidateDate(bond, date);

			double price = 0;

			foreach(CCashFlow cashFlow in bond.CashFlows)
			{
				double cfPv = CashFlowPv(cashFlow, date, rate);
				price += cfPv;
			}

			return price;
		}


		

		private double CashFlowPv(CCashFlow cashFlow, DateTime date, 
			Raldevel.Curves.IRate rate)
		{
			double cfPv = 0;

			// Cash flows dated before the valuation date add nothing; a flow on that date itself
			// is included.
			if(date <= cashFlow.Date)
				cfPv = cashFlow.Pv(date, rate);

			return cfPv;
		}



		public double YieldToMaturity(CBond bond, DateTime date, double dirtyPrice)
		{
			ValidateDate(bond, date);

			// Calculating ytm
			double ytm = double.NaN;

			// usar métodos numéricos
			double leftRate = 0;
			// The search starts on the interval [0, 1] for the rate.
			double rightRate = 1;
			
			double costEst;

			// expand the interval                
			while(true)
			{
				// The upper rate doubles (1, 2, 4, …) until the price at that rate is no longer
				// above the target, relying on price falling as the rate rises.
				costEst = Price(bond, date, new Raldevel.Curves.CRate(rightRate));
				if(costEst> dirtyPrice)
					rightRate *=2;
				else
				{					            
					break;
				}
			}

			// Bisection: a price above the target means the rate is too low, so the lower bound
			// moves up. The search stops within 0.00001 of the target or after 200 halvings and
			// returns the last midpoint.
			ytm = 0.5 * (rightRate +  leftRate);
			for(int i=0; i<200; i++)
			{
				costEst = Price(bond, date, new Raldevel.Curves.CRate(ytm));
				double delta = costEst - dirtyPrice;

				if(Math.Abs(delta) < 0.00001)
				{
					break;
				}

				if (delta > 0)
					leftRate = ytm;
				else
					rightRate = ytm;

				ytm = 0.5 * (rightRate + leftRate);
			}

			return ytm;
		}

		


		public double Duration(CBond bond, DateTime date, Raldevel.Curves.IRate rate)
		{
			ValidateDate(bond, date);

			double duration = 0;

			// Each flow's share of the price weights its time in years. Two flows with PV 50 each
			// at 1 and 2 years, at price 100, give 0.5·1 + 0.5·2 = 1.5.
			double price = Price(bond, date, rate);

			foreach(CCashFlow cf in bond.CashFlows)
			{
				double cfPv = CashFlowPv(cf, date, rate);
				double weightedPv = cfPv/price;
				double periodAhead = CCalculations.Instance.CalculationsDateTime.GetYearsPeriod(date, cf.Date);

				duration += weightedPv * periodAhead;
			}


			return duration;
		}

		#endregion

		#endregion


		#region Behavior 

		private bool EnableValidation_ = true;

		public bool EnableValidation
		{
			get
			{
				return EnableValidation_;
			}
			set
			{
				EnableValidation_ = value;
			}
		}


		/// <summary>
		/// Accepts dates from issue to maturity inclusive. Outside that range it throws a user
		/// exception wrapping ArgumentOutOfRangeException, and it does nothing at all when
		/// EnableValidation is false.
		/// </summary>
		private void ValidateDate(CBond bond, DateTime date)
		{
			if(EnableValidation)
			{
				if(!(bond.DateIssue <= date && date <= bond.DateMaturity))
				{
					string message = "The date must lie between the issues date of the bond and its maturity date.";
					throw
						DraroVel.Validation.CExceptionsFactory.Instance.CreateUserException(message, 
						new ArgumentOutOfRangeException("date", date, message));
				}
			}
		}

		/// <summary>
		/// Never returns normally; the double return type only lets callers use it where a value is
		/// expected.
		/// </summary>
		private double ThrowNotImplementedException(string functionName)
		{
			string message = string.Format("The bond calculation function \"{0}\" is not yet supported.", functionName);
			
			throw
				DraroVel.Validation.CExceptionsFactory.Instance.CreateUserException(message,
				new NotImplementedException());
		}
		#endregion
	}
}
