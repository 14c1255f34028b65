/*
 * Defines the common front end for option pricing back ends. A subclass must implement the raw
 * Premium, which takes an asset type plus parallel arrays of cash-flow values and dates, and may
 * override the greek and implied-volatility methods, which otherwise throw a user exception naming
 * the library. Overloads that take a CAsset pull those arrays from CCalculations.Instance, and the
 * shortest overloads price a stock without cash flows from today. A static Instance holds the
 * active back end, CalculationsOptionsMethod switches it among one shared object per
 * enmCalculationsOptionsMethod, and Calculate dispatches an enmFunctions value to the matching
 * method.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using BaseClasses;
using DraroVel.Validation;
using Log;
using DbObjects;

namespace Raldevel
{
	public abstract class CCalculationsOptions
	{
		/// <summary>
		/// Matches the eleven-parameter CAsset overloads of Premium, Delta, Gamma, Vega, Theta and
		/// Rho, so Calculate can hold any of them in one table.
		/// </summary>
		public delegate double OptionFunctionAsset( CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl );

		/// <summary>
		/// The DisplayName texts repeat the keys of enmFunctionsDictionary. The three MV members
		/// differ only by name, because Calculate sends all of them to Premium.
		/// </summary>
		public enum enmFunctions
		{
			[DisplayName("Full MV")] FullMV
			,[DisplayName("Classic MV")] ClassicMV
			,[DisplayName("Options MV")] OptionsMV
			,Delta
			,Gamma
			,Vega
			,Theta
			,Rho
		}

		/// <summary>
		/// Built once, on the first read of AvailableOptionsCalculationsObjectsDictionary, and
		/// reused after that, so each method maps to one shared back end object.
		/// </summary>
		private static IDictionary AvailableOptionsCalculationsObjectsDictionary_ = null;
		/// <summary>
		/// Stays null until Instance is first read or set. Setting it to null makes the next read
		/// create a new default object.
		/// </summary>
		private static CCalculationsOptions Instance_ = null;

		/// <summary>
		/// cashFlows and dates are parallel arrays: index i gives the amount and the date of one
		/// flow. The stock shortcuts below pass empty arrays.
		/// </summary>
		public abstract double Premium( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl );

		/// <summary>
		/// Builds a new ListDictionary on every read, mapping display text to enum value, so a
		/// caller may change its copy without affecting later reads.
		/// </summary>
		public static IDictionary enmFunctionsDictionary
		{
			get
			{
				IDictionary dictionary = new ListDictionary();
				dictionary.Add( "Full MV", enmFunctions.FullMV );
				dictionary.Add( "Classic MV", enmFunctions.ClassicMV );
				dictionary.Add( "Options MV", enmFunctions.OptionsMV );
				dictionary.Add( "Delta", enmFunctions.Delta );
				dictionary.Add( "Gamma", enmFunctions.Gamma );
				dictionary.Add( "Vega", enmFunctions.Vega );
				dictionary.Add( "Theta", enmFunctions.Theta );
				dictionary.Add( "Rho", enmFunctions.Rho );
				return dictionary;
			}
		}

		/// <summary>
		/// True for exactly the three members that Calculate routes to Premium; every greek gives
		/// false.
		/// </summary>
		public static bool IsMvFunction( enmFunctions function )
		{
			bool isMv = function == enmFunctions.FullMV || function == enmFunctions.ClassicMV || function == enmFunctions.OptionsMV;
			return isMv;
		}

		private string Name_ = "No Name";

		public CCalculationsOptions()
		{
		}

		/// <summary>
		/// A read before any set creates its own CCalculationsOptionsWebCab, separate from the one
		/// in the registry dictionary. Equals and GetHashCode compare only the class, so lookups by
		/// Instance still match the registered object.
		/// </summary>
		public static CCalculationsOptions Instance
		{
			get
			{
				if( Instance_ == null )
					Instance_ = new CCalculationsOptionsWebCab();
				return Instance_;
			}
			set
			{
				Instance_ = value;
			}
		}

		/// <summary>
		/// Keys are enmCalculationsOptionsMethod values and values are the back end objects; Simple
		/// and WebCab are the two registered here.
		/// </summary>
		public static IDictionary AvailableOptionsCalculationsObjectsDictionary
		{
			get
			{
				if( AvailableOptionsCalculationsObjectsDictionary_ == null )
				{
					AvailableOptionsCalculationsObjectsDictionary_ = new ListDictionary();
   
					AvailableOptionsCalculationsObjectsDictionary_.Add( enmCalculationsOptionsMethod.Simple, new CCalculationsOptionsSimple() );
					AvailableOptionsCalculationsObjectsDictionary_.Add( enmCalculationsOptionsMethod.WebCab, new CCalculationsOptionsWebCab() );
				}
				return AvailableOptionsCalculationsObjectsDictionary_;
			}
		}

		public static ICollection AvailableOptionsCalculationsObjects
		{
			get
			{
				return AvailableOptionsCalculationsObjectsDictionary.Values;
			}
		}

		/// <summary>
		/// The getter inverts the registry so the current Instance can be used as a key to read its
		/// method back; if Instance's class is not registered, the lookup finds nothing and the
		/// cast to the enum throws. The setter puts the registered shared object into Instance. A
		/// method with no registered object sets Instance to null, so the next read falls back to a
		/// fresh WebCab object.
		/// </summary>
		public static enmCalculationsOptionsMethod CalculationsOptionsMethod
		{
			get
			{
				IDictionary inverted = Functions.InvertDictionary( AvailableOptionsCalculationsObjectsDictionary );
				enmCalculationsOptionsMethod enm =(enmCalculationsOptionsMethod)inverted[Instance];
				return enm;
			}
			set
			{
				Instance = (CCalculationsOptions)AvailableOptionsCalculationsObjectsDictionary[value];
			}
		}
           
		/// <summary>
		/// Shown by ToString and in the not-supported message. A subclass such as
		/// CCalculationsOptionsSimple sets it in its constructor; otherwise it reads "No Name".
		/// </summary>
		public string Name
		{
			get
			{
				return Name_;
			}
			set
			{
				Name_ = value;
			}
		}

		/// <summary>
		/// Looks up the asset's cash flows twice, once for amounts and once for dates, through the
		/// same CCalculations.Instance.GetCashFlows call over the same window. It passes only the
		/// asset's Type on to the raw Premium.
		/// </summary>
		public double Premium( CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl )
		{
			double premium = Premium( asset.Type, isCall, isEuropean, strike, dateCurrent, dateExpiry, volatility, currentPrice, ratePricing, rateDealing, GetCashFlowsValues( asset, dateCurrent, dateExpiry ), GetCashFlowsDates( asset, dateCurrent, dateExpiry ), opl );
			return premium;
		}

		public double Premium( bool isCall, bool isEuropean, double currentPrice, double strike, double volatility, double timeToExpiry, double rate )
		{
			return Premium( isCall, isEuropean, currentPrice, strike, volatility, timeToExpiry, rate, COperationLogSimple.Empty );
		}

		/// <summary>
		/// Treats the underlying as a stock without cash flows, valued from today, with a dealing
		/// rate of zero. timeToExpiry is in years and becomes an expiry date through DaysInYear:
		/// 0.5 years with 365 days gives today plus 182.5 days. The raw Premium receives only the
		/// rebuilt dates, not timeToExpiry itself.
		/// </summary>
		public double Premium( bool isCall, bool isEuropean, double currentPrice, double strike, double volatility, double timeToExpiry, double rate, COperationLogSimple opl )
		{
			double premium = Premium( enmAssetTypes.Stock, isCall, isEuropean, strike, DateTime.Today, DateTime.Today.AddDays( timeToExpiry*CCalculationsDateTime.Instance.DaysInYear ), volatility, currentPrice, rate, 0.0, new double[0], new DateTime[0], opl );
			return premium;
		}

		/// <summary>
		/// Returns the intrinsic value at expiry, which is never negative. A call with strike 100
		/// and final price 110 pays 10, a put with the same numbers pays 0, and a final price equal
		/// to the strike pays 0 for both.
		/// </summary>
		public virtual double Payoff( bool isCall, double strike, double finalPrice )
		{
			double intrinsic = 0.0;
			if( isCall && finalPrice > strike )
				intrinsic = finalPrice - strike;
			else if( !isCall && finalPrice < strike )
				intrinsic = strike - finalPrice;
			return intrinsic;
		}

		/// <summary>
		/// Default for back ends without implied volatility. It always throws through
		/// ThrowNotImplementedException, as do the default Delta, Gamma, Theta, Rho and Vega below.
		/// </summary>
		public virtual double ImpliedVolatility( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double premium, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			return ThrowNotImplementedException( "Implied Volatility" );
		}

		public virtual double ImpliedVolatility( CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double premium, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl )
		{
			double vola = ImpliedVolatility( asset.Type, isCall, isEuropean, strike, dateCurrent, dateExpiry, premium, currentPrice, ratePricing, rateDealing, GetCashFlowsValues( asset, dateCurrent, dateExpiry ), GetCashFlowsDates( asset, dateCurrent, dateExpiry ), opl );
			return vola;
		}

		public virtual double Delta( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			return ThrowNotImplementedException( "Delta" );
		}

		public double Delta( CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl )
		{
			double delta = Delta( asset.Type, isCall, isEuropean, strike, dateCurrent, dateExpiry, volatility, currentPrice, ratePricing, rateDealing, GetCashFlowsValues( asset, dateCurrent, dateExpiry ), GetCashFlowsDates( asset, dateCurrent, dateExpiry ), opl );
			return delta;
		}

		/// <summary>
		/// Same shortcut as the seven-argument Premium: a stock without cash flows from today, a
		/// dealing rate of zero and an empty log. Delta is the only greek with this form.
		/// </summary>
		public double Delta( bool isCall, bool isEuropean, double currentPrice, double strike, double volatility, double timeToExpiry, double rate )
		{
			double delta = Delta( enmAssetTypes.Stock, isCall, isEuropean, strike, System.DateTime.Today, DateTime.Today.AddDays( timeToExpiry*CCalculationsDateTime.Instance.DaysInYear ), volatility, currentPrice, rate, 0.0, new double[0], new DateTime[0], COperationLogSimple.Empty );
			return delta;
		}
		
		public virtual double Gamma( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			return ThrowNotImplementedException( "Gamma" );
		}

		public double Gamma( CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl )
		{
			double gamma = Gamma( asset.Type, isCall, isEuropean, strike, dateCurrent, dateExpiry, volatility, currentPrice, ratePricing, rateDealing, GetCashFlowsValues( asset, dateCurrent, dateExpiry ), GetCashFlowsDates( asset, dateCurrent, dateExpiry ), opl );
			return gamma;
		}

		public virtual double Theta( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			return ThrowNotImplementedException( "Theta" );
		}

		public double Theta( CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl )
		{
			double theta = Theta( asset.Type, isCall, isEuropean, strike, dateCurrent, dateExpiry, volatility, currentPrice, ratePricing, rateDealing, GetCashFlowsValues( asset, dateCurrent, dateExpiry ), GetCashFlowsDates( asset, dateCurrent, dateExpiry ), opl );
			return theta;
		}

		public virtual double Rho( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			return ThrowNotImplementedException( "Rho" );
		}

		public double Rho( CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl )
		{
			double rho = Rho( asset.Type, isCall, isEuropean, strike, dateCurrent, dateExpiry, volatility, currentPrice, ratePricing, rateDealing, GetCashFlowsValues( asset, dateCurrent, dateExpiry ), GetCashFlowsDates( asset, dateCurrent, dateExpiry ), opl );
			return rho;
		}

		public virtual double Vega( enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates, COperationLogSimple opl )
		{
			return ThrowNotImplementedException( "Vega" );
		}

		public double Vega( CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl )
		{
			double vega = Vega( asset.Type, isCall, isEuropean, strike, dateCurrent, dateExpiry, volatility, currentPrice, ratePricing, rateDealing, GetCashFlowsValues( asset, dateCurrent, dateExpiry ), GetCashFlowsDates( asset, dateCurrent, dateExpiry ), opl );
			return vega;
		}

		/// <summary>
		/// Builds the dispatch table anew on each call. Each delegate binds to the CAsset overload,
		/// which in turn calls the virtual asset-type overload, so a back end's overrides are used
		/// and its missing greeks throw. The three MV values all call Premium and therefore return
		/// the same number.
		/// </summary>
		public double Calculate( enmFunctions function, CAsset asset, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, COperationLogSimple opl )
		{
			IDictionary dictionaryFunctions = new ListDictionary();
			dictionaryFunctions.Add( enmFunctions.FullMV, new OptionFunctionAsset( this.Premium ) );
			dictionaryFunctions.Add( enmFunctions.ClassicMV, new OptionFunctionAsset( this.Premium ) );
			dictionaryFunctions.Add( enmFunctions.OptionsMV, new OptionFunctionAsset( this.Premium ) );
			dictionaryFunctions.Add( enmFunctions.Delta, new OptionFunctionAsset( this.Delta ) );
			dictionaryFunctions.Add( enmFunctions.Gamma, new OptionFunctionAsset( this.Gamma ) );
			dictionaryFunctions.Add( enmFunctions.Vega, new OptionFunctionAsset( this.Vega ) );
			dictionaryFunctions.Add( enmFunctions.Theta, new OptionFunctionAsset( this.Theta ) );
			dictionaryFunctions.Add( enmFunctions.Rho, new OptionFunctionAsset( this.Rho ) );

			OptionFunctionAsset functionToCall = (OptionFunctionAsset)dictionaryFunctions[function];
			double calc = functionToCall( asset, isCall, isEuropean, strike, dateCurrent, dateExpiry, volatility, currentPrice, ratePricing, rateDealing, opl );
			return calc;
		}

		/// <summary>
		/// Never returns; the double result type only lets callers write return
		/// ThrowNotImplementedException(...). The user exception carries the function and library
		/// names and wraps a NotImplementedException.
		/// </summary>
		private double ThrowNotImplementedException( string notSupportedFunctionName )
		{
			string message = string.Format( "The function \"{0}\" is not supported in options library \"{1}\"", notSupportedFunctionName, Name );
			throw CExceptionsFactory.Instance.CreateUserException( message, false, new NotImplementedException() );
		}

		/// <summary>
		/// Keeps only the Quantity of each flow, in the order GetCashFlows returns them.
		/// GetCashFlowsDates keeps the Date of the same flows, so the two arrays line up by index.
		/// </summary>
		public double[] GetCashFlowsValues( CAsset asset, DateTime dateCurrent, DateTime dateExpiry )
		{
			CCashFlow[] cashFlows = CCalculations.Instance.GetCashFlows( asset, dateCurrent, dateExpiry );
			double[] r = new double[cashFlows.Length];
			for( int i=0; i<r.Length; i++ )
				r[i] = cashFlows[i].Quantity;
			return r;
		}

		public DateTime[] GetCashFlowsDates( CAsset asset, DateTime dateCurrent, DateTime dateExpiry )
		{
			CCashFlow[] cashFlows = CCalculations.Instance.GetCashFlows( asset, dateCurrent, dateExpiry );
			DateTime[] r = new DateTime[cashFlows.Length];
			for( int i=0; i<r.Length; i++ )
				r[i] = cashFlows[i].Date;
			return r;
		}

		/// <summary>
		/// Works as the inverse of the two getters above, pairing dates[i] with cashFlows[i]. The
		/// length comes from cashFlows, so dates needs at least as many entries, and any extra
		/// dates are ignored.
		/// </summary>
		public CCashFlow[] CreateCashFlows( double[] cashFlows, DateTime[] dates )
		{
			CCashFlow[] r = new CCashFlow[cashFlows.Length];
			for( int i=0; i<cashFlows.Length; i++ )
			{
				DateTime date = dates[i];
				double quantity = cashFlows[i];
				r[i] = new CCashFlow( date, quantity );
			}
			return r;
		}

		/// <summary>
		/// Gives a new empty array on each read, never a null reference; the same holds for
		/// NullDates.
		/// </summary>
		public double[] NullCashFlows
		{
			get
			{
				return new double[0];
			}
		}

		public DateTime[] NullDates
		{
			get
			{
				return new DateTime[0];
			}
		}

		/// <summary>
		/// Returns the year fraction between the two dates, as counted by the shared date
		/// calculator of CCalculations.Instance.
		/// </summary>
		public double GetTimeToExpiry( DateTime dateCurrent, DateTime dateExpiry )
		{
			double timeToExpiry = CCalculations.Instance.CalculationsDateTime.GetYearsPeriod( dateCurrent, dateExpiry );
			return timeToExpiry;
		}

		/// <summary>
		/// Zero passes and negatives throw a UserException naming the parameter. NaN fails each
		/// &gt;= test, so it is rejected too.
		/// </summary>
		protected void ValidateParameters( double strike, double volatility, double currentPrice )
		{
			Assert( strike>=0.0, "Strike", strike );
			Assert( volatility>=0.0, "Volatility", volatility );
			Assert( currentPrice>=0.0, "Current Price", currentPrice );
		}

		private void Assert( bool condition, string parameter, object parameterValue )
		{
			if( !condition )
				throw new UserException( DraroVel.Formats.CFormats.Instance.FormatString( "Parameter [{0}] has an invalid value: {1}.", parameter, parameterValue ) );
		}

		/// <summary>
		/// The text shows Asset Price before Vola, but the arguments pass volatility at index 6 and
		/// currentPrice at index 7, hence the {7} then {6} order.
		/// </summary>
		protected void LogOptionParameters( COperationLogSimple opl, bool isEuropean, bool isCall, double strike, DateTime dateCurrent, DateTime dateExpiry, double timeToExpiry, double volatility, double currentPrice, double ratePricing, double rateDealing, int cashFlowsCount  )
		{
			opl.Add( "Option Parameters: {0} {1}, Strike = {2}, Current Date = {3}, Expiry Date = {4}, Time to Expiry = {5}, Asset Price = {7}, Vola = {6}, Rate = {8}, Rate (Dealing) = {9}, Cash Flows Number = {10}", isEuropean?"Euro":"Amer", isCall?"Call":"Put", strike, dateCurrent, dateExpiry, timeToExpiry, volatility, currentPrice, ratePricing, rateDealing, cashFlowsCount );
		}

		public override string  ToString()
		{
			return Name;
		}

		/// <summary>
		/// Equality is by class only: any two objects of the same back end class are equal. This
		/// lets the default Instance match its registered twin in the registry lookups, and
		/// GetHashCode follows the same rule.
		/// </summary>
		public override bool Equals(object obj)
		{
			return GetType().Equals(obj.GetType());
		}

		public override int GetHashCode()
		{
			return GetType().GetHashCode ();
		}

		/// <summary>
		/// Returns the quantity with a sign: kept for a bought call or a sold put, negated for a
		/// sold call or a bought put. For example, selling 10 calls gives -10 and selling 10 puts
		/// gives 10. Both constants are true, so they never change the result.
		/// </summary>
		public double GetQuantityForwardSign( bool isCall, bool isBuy, double absoluteQuantity )
		{
			const bool signBuyCall = true;
			const bool signSellPut = true;
			bool isSell = !isBuy;
			bool isPut = !isCall;
			bool noChangeMark = ( isBuy && isCall && signBuyCall ) || ( isSell && isPut && signSellPut );
			double signMark = noChangeMark ? absoluteQuantity : -absoluteQuantity;
			return signMark;
		}

		public double GetQuantityForwardSign( Raldevel.Trades.CTradeOption t )
		{
			double signMark = GetQuantityForwardSign( t.IsCall, t.IsBuy, t.Quantity );
			return signMark;
		}

		/// <summary>
		/// Adapts Premium for CSolver. The constructor fixes every option input except volatility,
		/// and FunctionValue reprices at each volatility the bisection tries, so Solve returns the
		/// volatility whose premium hits the target. This relies on the premium rising with
		/// volatility, because CSolver moves its lower limit up when the value is too low. Each
		/// trial uses COperationLogSimple.Empty rather than the caller's log.
		/// </summary>
		protected class CSolverImpliedVolatility : CSolver
		{
			private CCalculationsOptions CalculationsOptions_;
			private enmAssetTypes BaseAssetType_;
			private bool IsCall_;
			private bool IsEuropean_;
			private double Strike_;
			private DateTime DateCurrent_;
			private DateTime DateExpiry_;
			private double CurrentPrice_;
			private double RatePricing_;
			private double RateDealing_;
			private double[] CashFlows_;
			private DateTime[] Dates_;
			
			public CSolverImpliedVolatility( CCalculationsOptions calculationsOptions, enmAssetTypes baseAssetType, bool isCall, bool isEuropean, double strike, DateTime dateCurrent, DateTime dateExpiry, double currentPrice, double ratePricing, double rateDealing, double[] cashFlows, DateTime[] dates )
			{
				CalculationsOptions_ = calculationsOptions;
				BaseAssetType_ = baseAssetType;
				IsCall_ = isCall;
				IsEuropean_ = isEuropean;
				Strike_ = strike;
				DateCurrent_ = dateCurrent;
				DateExpiry_ = dateExpiry;
				CurrentPrice_ = currentPrice;
				RatePricing_ = ratePricing;
				RateDealing_ = rateDealing;
				CashFlows_ = cashFlows;
				Dates_ = dates;
			}
			
			public override double FunctionValue( double volatility )
			{
				double premium = CalculationsOptions_.Premium( BaseAssetType_, IsCall_, IsEuropean_, Strike_, DateCurrent_, DateExpiry_, volatility, CurrentPrice_, RatePricing_, RateDealing_, CashFlows_, Dates_, COperationLogSimple.Empty );
				return premium;
			}
		}
	}
}
