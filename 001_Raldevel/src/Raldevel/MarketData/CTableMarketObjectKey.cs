/*
 * Shows market object keys as read-only grid rows with five fixed text columns: type, asset or
 * contract, price currency, dataset and date. RedrawRow fills these cells from each key. Futures
 * price keys show the contract name and leave the currency empty.
 */
using System;
using DraroVel.Table;
using C1.Win.C1FlexGrid;

namespace Raldevel.MarketData
{
	public class CTableMarketObjectKey : CTableCollection
	{		
		public CTableMarketObjectKey(C1FlexGrid FlexGrid)
			: base(FlexGrid)
		{
		}

		protected override void SetGrid()
		{
			base.SetGrid();
			
			// Editing is turned off after the base setup, so no table map can turn it back on.
			this.Fg.AllowEditing = false;
			this.Grid.SelectWholeRows = true;			
			
			this.Grid.AddColumn("Type", typeof(string));
			this.Grid.AddColumn("Asset / Contract", typeof(string));
			this.Grid.AddColumn("Price Currency", typeof(string));
			this.Grid.AddColumn("Dataset", typeof(string));
			this.Grid.AddColumn("Date", typeof(string));
		}		

		/// <summary>
		/// Throws unless obj is a market object key and row is not null.
		/// </summary>
		public override void RedrawRow(CRow row, object obj)
		{			
			CMarketObjectKey key = obj as CMarketObjectKey;
			CFuturesPriceKey futuresPriceKey = obj as CFuturesPriceKey;
			
			if(key == null || row == null)
				throw new ArgumentException("Arguments of RedrawRow must be non-null instances of CRow and CMarketObjectKey classes respectively.");
			
			row["Type"] = key.MarketObjectTypeString;
			row["Asset / Contract"] = futuresPriceKey == null ? key.AssetName : futuresPriceKey.FuturesContract.Name;
			row["Price Currency"] = (futuresPriceKey == null? key.PriceCurrencyName: "");
			row["Dataset"] = key.DatasetName;
			row["Date"] = key.DateObject;
		}

		/// <summary>
		/// The constants must match the column captions added in SetGrid exactly.
		/// </summary>
		public class enmColumns
		{
			public const string Type = "Type";
			public const string Asset = "Asset / Contract";
            public const string PriceCurrency = "Price Currency";
			public const string Dataset = "Dataset";
			public const string Date = "Date";
		}
	}
}
