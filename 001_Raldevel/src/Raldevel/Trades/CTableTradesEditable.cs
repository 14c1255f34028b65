/*
 * A trade grid table whose rows are CRowTradeEditable. It keeps one CTradeView per trade in a
 * lazily created hashtable keyed by trade. Rows get their view through GetOrCreateTradeView, and
 * each full redraw drops views for trades no longer in the collection.
 */
namespace Raldevel.Trades
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	using Raldevel;

	using DraroVel;
	using DraroVel.Table;

	/// <summary>
	/// Summary description for CTableTradesEditable.
	/// </summary>
	public class CTableTradesEditable : CTableCollection
	{
		private IDictionary TradeViewDictionary_;

		#region Constructors.

		/// <summary>
		/// Builds the table with the layout of the editable trades table.
		/// </summary>
		/// <param name="flexGrid"></param>
		public CTableTradesEditable(C1.Win.C1FlexGrid.C1FlexGrid flexGrid): base(flexGrid)
		{
			// The column layout is copied from a factory-built table rather than defined here.
			CTableCollection Ptc = CTableFactoryPl.Instance.CreateTableTestTradesEditableSimple(flexGrid);
			TableMapDefault = Ptc.TableMapDefault;
			TableMaps = Ptc.TableMaps;
		}

		#endregion

		#region Methods.

		public override DraroVel.Table.CRow CreateRow(object obj)
		{
			CRow Row = new CRowTradeEditable(this, (CTrade)obj);
			// The map is picked by the object's runtime type, so different trade types can show
			// different columns.
			Row.TableMap = GetTableMapForType(obj.GetType());

            return Row;
		}

        public override void RedrawAll()
		{
			base.RedrawAll();
			RemoveUnusedItemsFromTradeViewDictionary();
		}

        #endregion Methods.

		#region Properties.

		public IDictionary TradeViewDictionary
		{
			get
			{
				if (TradeViewDictionary_ == null) 
					TradeViewDictionary_ = new Hashtable();
				return TradeViewDictionary_;
			}
		}

        #endregion Properties.

		public CTradeView GetOrCreateTradeView(CTrade trade)
		{
			// The hashtable indexer returns null for an unknown trade, which leads to creating a
			// view that is then cached for later calls.
			CTradeView TradeView = TradeViewDictionary[trade] as CTradeView;
			if (TradeView == null)
			{
				TradeView = CTradeView.CreateTradeView(trade, false);
				TradeViewDictionary.Add(trade, TradeView);
			}
			return TradeView;
		}

		private void RemoveUnusedItemsFromTradeViewDictionary()
		{
			// Rebuilds the cache with only those trades still in Collection that already have a
			// view; views of removed trades are dropped and no new ones are created.
			IDictionary New = new Hashtable(Collection.Count);
			foreach (CTrade Trade in Collection)
			{
				CTradeView View = (CTradeView)TradeViewDictionary[Trade];
				if (View != null) New[Trade] = View; 
			}
			TradeViewDictionary_ = New;
		}
	}
}
