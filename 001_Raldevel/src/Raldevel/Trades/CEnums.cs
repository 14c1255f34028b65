/*
 * Trade enumerations: exercise style, call or put, credit MTM side and trade status.
 */
using BaseClasses;

namespace Raldevel.Trades 
{
	/// <summary>
	/// Стиль исполнения компонента
	/// </summary>
	public enum enmAmericanEuropean
	{                   
		American = 0, 
		European = 1
	}

	/// <summary>
	/// Call or Put option
	/// </summary>
	public enum enmCallPut
	{                   
		Call = 0, 
		Put = 1
	}

	public enum enmCreditMtmType
	{                   
		Bank = 0, 
		Ctpt = 1, 
		Both = 2
	}

	public enum enmTradesStatuses
	{                   
		Undefined = 0, 
		Confirmed = 1, 
		[DisplayName("Not Authorized")]
		NotAuthorized = 2, 
		Authorized = 3, 
		Saved = 4, 
		Canceled = 5, 
		[DisplayName("Cancel Confirmed")]
		CancelConfirmed = 6, 
		/// <summary>
		/// The Hold label makes this status display differently from its Draft name, so lookups by
		/// shown text and by name disagree.
		/// </summary>
		[DisplayName("Hold")]
		Draft = 7
	}
}
