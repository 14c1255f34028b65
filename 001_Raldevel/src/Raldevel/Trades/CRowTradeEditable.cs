/*
 * A grid row bound to one trade that forwards edits to the trade's view. It does not hold the view
 * itself but fetches it each time from the owning table's per-trade view cache.
 */
namespace Raldevel.Trades
{
	using System;
	using System.Windows.Forms;

	using Raldevel;

	using DraroVel;
	using DraroVel.Table;

	using Dt = DevExpress.Utils;
    
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;

    /// <summary>
	/// Summary description for CRowTradeEditable.
	/// </summary>
	public class CRowTradeEditable : CRow
	{
        #region Constructors.

        public CRowTradeEditable(CTableTradesEditable table, CTrade trade)
		{
			// Table must be set before Trade, because the Trade setter reaches the trade view
			// through TableTrades.
			Table = table;
			Trade = trade;
		}

		#endregion Constructors.

        #region Properties.

		public CTrade Trade
		{
			get { return (CTrade) Object; }
			set 
			{
				// Object is stored first, since the TradeView getter looks up the view by the
				// current Trade.
				Object = value;
				TradeView.Trade = value;
			}
		}

		public CTableTradesEditable TableTrades
		{
			get 
			{ 
				CTableTradesEditable TableTrades = (CTableTradesEditable)Table;
				return TableTrades; 
			}
		}
		
		private CTradeView TradeView
		{
			get 
			{
				CTradeView View = TableTrades.GetOrCreateTradeView(Trade);
				return View;
			}
		}

        #endregion Properties.

        #region Methods.

        /// <summary>
        /// Sets the object in trade view.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        public override void SetObject(string columnName)
        {
            // The cell value goes to the property that the column is mapped to; e.g. a column
            // mapped to Quantity sets Quantity on the view.
            object Value = this[columnName];
            string PropertyName = TableMap.GetColumnMapFromColumnName(columnName).PropertyName;
            TradeView.SetObject(PropertyName, Value);
        }

        #endregion Methods.
    }
}
