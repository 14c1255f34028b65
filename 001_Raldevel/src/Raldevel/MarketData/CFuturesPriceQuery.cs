/*
 * Sets up a futures price query whose asset, date and dataset criteria map to the FuturesContract,
 * DateTime and Dataset properties and fields. FuturesContract exposes the asset criterion under
 * that name.
 */
using System;
using DbCollection;
using ImportMarketData.WebQueries;

namespace Raldevel.MarketData {
	public class CFuturesPriceQuery : CMarketObjectQueryXpo {
		public CFuturesPriceQuery() : base(enmMarketObjectType.FuturesPrice) {
			const string fieldName = "FuturesContract";
			Asset.PropertyName = fieldName;
			Asset.FieldName = fieldName;
			const string dateFieldName = "DateTime";
			Date.PropertyName = dateFieldName;
			Date.FieldName = dateFieldName;
			const string datasetFieldName = "Dataset";
			Dataset.PropertyName = datasetFieldName;
			Dataset.FieldName = datasetFieldName;
		}

		public CCriteriaIn FuturesContract {
			get { return Asset; }
		}
	}
}
