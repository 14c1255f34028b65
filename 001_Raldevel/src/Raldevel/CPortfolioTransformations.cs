using System;
using DbObjects;

namespace Raldevel
{
	/// <summary>
	/// Rewrites flows of a portfolio into equal flows in another form.
	/// </summary>
	public class CPortfolioTransformations
	{
		#region Singleton

		private static CPortfolioTransformations Instance_;

		public CPortfolioTransformations()
		{
		}

		public static CPortfolioTransformations Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CPortfolioTransformations();
				return Instance_;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The same option with its strike converted into the currency at the FX rate of the date
		/// and dataset (a missing rate is reported). The given flow is not changed.
		/// </summary>
		public COptionFlow CreateEqualOptionFlow(COptionFlow optionFlow, CCurrency currency, DateTime date, bool isCurrent,
			CDataset dataset, CMarketData md)
		{
			double rate = App.Db.FxRatesService.Convert(optionFlow.StrikeCurrency.Id, currency.Id, date, isCurrent,
				dataset.Id, md, true);
			COptionFlow result = new COptionFlow(optionFlow.Quantity, optionFlow.DateExpiry, optionFlow.Strike * rate,
				optionFlow.IsCall, optionFlow.IsEuropean, optionFlow.Asset, currency);
			return result;
		}

		#endregion
	}
}
