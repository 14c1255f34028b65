/*
 * Enumerations for application options and market data: calculation method, explorer bar style and
 * type, FORTS option pricing, Greeks, market object types with a matching flags enum, market
 * service backends, moneyness, market value components and proxy server choice. DisplayName
 * attributes give members readable labels.
 */
using System;
using BaseClasses;

namespace Raldevel
{
	/// <summary>
	/// Default has value 0, so an unassigned field of this type reads Default rather than False.
	/// </summary>
	public enum enmBoolWithDefault
	{                   
		Default = 0, 
		False = 1, 
		True = 2
	}

	public enum enmCalculationsOptionsMethod
	{
		[DisplayName("Standard Functions")]
		Simple = 0, 
		[DisplayName("WebCab Library")]
		WebCab = 1
	}

	/// <summary>
	/// Тип контейнера для панели для принтеров и отчётов
	/// </summary>
	public enum enmExplorerBarStyle
	{
		System = 0,
		[DisplayName("MG Soft")]
		MgSoft
	}

	/// <summary>
	/// Стиль контейнера для панели для принтеров и отчётов
	/// </summary>
	public enum enmExplorerBarType
	{
		TreeView = 0,
		[DisplayName("Navigation Bar")]
		NavBar,
	}

	/// <summary>
	/// Method for pricing of FORTS options
	/// </summary>
	public enum enmFORTSOptionsPricingMethod
	{
		[DisplayName("Standard Black-Scholes model")]
		European = 0,
		[DisplayName("PDE for American Options")]
		American
	}

	public enum enmGreeks
	{
		Delta = 0,
		Gamma = 1,
		Vega = 2,
		Theta = 3,
		Rho = 4
	}

	public enum enmMarketObjectType
	{
		Price = 0, 
		Percent = 1, 
		Volatility = 2, 
		[DisplayName("FX Rate")]
		FxRate = 3,
		[DisplayName("Futures Price")]
		FuturesPrice = 4
	}

	/// <summary>
	/// Each market object type has its own bit, so types combine; All is 31, the sum 1+2+4+8+16. A
	/// type's bit is 1 shifted left by its enmMarketObjectType value, e.g. FxRate 3 gives 8.
	/// </summary>
	[Flags]
	public enum enmMarketObjectTypeFlags
	{
		None = 0, 
		Price = 1, 
		Percent = 2, 
		Volatility = 4, 
		FxRate = 8,
		FuturesPrice = 16,
		All = 31
	}

	public enum enmMarketServiceType
	{                   
		Memory = 0, 
		DbCollection = 1, 
		Xpo = 2
	}

	public enum enmMoneynessStatus
	{                   
		[DisplayName("In the money")]
		InTheMoney = 0, 
		[DisplayName("At the money")]
		AtTheMoney = 1, 
		[DisplayName("Out of the money")]
		OutOfTheMoney = 2
	}

	/// <summary>
	/// Compenents of Market Value information.
	/// </summary>
	public enum enmMvComponents
	{
		/// <summary>
		/// Only the first member is numbered, so the rest follow in declaration order, ending with
		/// FullMv at 9.
		/// </summary>
		[DisplayName("Money Cash Position MV")]
		MoneyCashPositionMv = 0,
		[DisplayName("Securities Cash Position MV")]
		SecuritiesCashPositionMv,
		[DisplayName("Money Future Flows MV")]
		MoneyFutureFlowsMv,
		[DisplayName("Securities Future Flows MV")]
		SecuritiesFutureFlowsMv,
		[DisplayName("Options MV")]
		OptionsMv,
		[DisplayName("Other Derivatives MV")]
		OtherDerivativesMv,
		[DisplayName("Cash Position MV")]
		CashPositionMv,
		[DisplayName("Future Flows MV")]
		FutureFlowsMv,
		[DisplayName("Classic MV")]
		ClassicMv,
		[DisplayName("Full MV")]
		FullMv
	}

	/// <summary>
	/// Типы прокси-серверов
	/// </summary>
	public enum enmProxyServerType
	{
		/// <summary>
		/// Null is value 0, so an unset proxy type means no proxy server.
		/// </summary>
		[DisplayName("Do not Use Proxy Server")]
		Null = 0, 
		[DisplayName("Default Proxy Server")]
		Default = 1, 
		[DisplayName("Custom Proxy Server")]
		User = 2
	}
}
