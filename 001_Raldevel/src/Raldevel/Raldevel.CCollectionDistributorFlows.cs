/*
 * Assigns flows to collections by building a string identifier for each item. Asset flows are
 * keyed by asset and date, while option flows are keyed by their contract terms. Any other item
 * type gets null.
 */
using System;
using BaseClasses;
using DbObjects;
using Raldevel.MarketData;

namespace Raldevel
{
	public class CCollectionDistributorFlows : CCollectionDistributor
	{
		private DateTime Date_;

		public CCollectionDistributorFlows(DateTime date)
		{
			this.Date = date;
		}

		public override object GetCollectionIdentifier(object item)
		{
			string identifier = null;
			if (item is CAssetFlow)
			{
				CAssetFlow assetFlow = (CAssetFlow)item;
				DateTime date = assetFlow.Date;
				// Every flow dated before Date gets its date replaced with DateTime.MinValue, so
				// all earlier flows of one asset share one identifier. Flows on or after Date stay
				// separate per date.
				if (date < this.Date)
					date = DateTime.MinValue;
				identifier = assetFlow.Asset.ToString() + date.ToString();
			}
			else if (item is COptionFlow)
			{
				COptionFlow optionFlow = (COptionFlow)item;
				// The parts are joined without separators, so the identifier is the plain
				// concatenation of the six texts.
				identifier = string.Concat(new string[] {
					optionFlow.Asset.ToString(),
					optionFlow.DateExpiry.ToString(),
					optionFlow.Strike.ToString(),
					optionFlow.IsCall.ToString(),
					optionFlow.IsEuropean.ToString(),
					optionFlow.StrikeCurrency.ToString() });
			}
			return identifier;
		}

		public DateTime Date
		{
			get
			{
				return this.Date_;
			}

			set
			{
				this.Date_ = value;
			}
		}
	}
}
