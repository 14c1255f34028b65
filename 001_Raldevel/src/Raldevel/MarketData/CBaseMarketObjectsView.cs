/*
 * Base for grid editors of market objects. The constructor binds a context menu and double-click
 * on the grid to abstract add, properties, remove and restore actions that subclasses implement.
 * The menu handlers for add, properties and remove, and the double-click handler, show any
 * exception through CGui instead of letting it escape. SetView loads market data from the service
 * into the table collection, and RaiseMarketDataChanges marks the view changed and notifies
 * subscribers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DbObjects;
using DbCollection;
using DraroVel;
using DraroVel.Table;
using BaseClasses;

namespace Raldevel.MarketData
{
	public abstract class CBaseMarketObjectsView: IDisposable
	{
		#region Private attributes
		private C1.Win.C1FlexGrid.C1FlexGrid Grid_;
		private CMarketServiceBase MarketService_;
		private object Query_;
		private CDynamicTableCollection Table_;
		private enmMarketObjectType Type_;
		private bool IsChanged_;
		#endregion
		
		#region Constructors, finalizers

		protected CBaseMarketObjectsView(CMarketServiceBase marketService, C1.Win.C1FlexGrid.C1FlexGrid grid, enmMarketObjectType type)
		{
			if (marketService == null) throw new ArgumentNullException("marketService");
			if (grid == null) throw new ArgumentNullException("grid");

			Type_ = type;
			Grid_ = grid;
			MarketService_ = marketService;
			// CreateTableCollection is abstract and called from this base constructor, so a
			// subclass override runs before the subclass constructor body; Grid_ and Type_ are
			// already set for it to use.
			Table_ = CreateTableCollection();
			
			// The order of these items matters: ContextMenu_Popup addresses them by index (1
			// Properties, 2 Remove, 3 separator, 4 Restore).
			Grid.ContextMenu = new ContextMenu(new MenuItem[]{
				new MenuItem("&Add...", new EventHandler(AddHandler)),
				new MenuItem("&Properties...", new EventHandler(PropertiesHandler)),
				new MenuItem("&Remove", new EventHandler(RemoveHandler)),
				new MenuItem("-"),
				new MenuItem("Restore", new EventHandler(RestoreRemoved))});
				
			Grid.DoubleClick += new EventHandler(Grid_DoubleClick);
			Grid.ContextMenu.Popup += new EventHandler(ContextMenu_Popup);
		}
		#endregion

		#region Protected methods
		protected abstract CDynamicTableCollection CreateTableCollection();
		public abstract void AddNew();
		public abstract void Remove();
		public abstract void Properties();
		public abstract void Apply();
		public abstract void Restore();
		
		event EventHandler MarketDataChangesInternal_;
		public event EventHandler MarketDataChanges
		{	
			add { MarketDataChangesInternal_ += value; }
			remove { MarketDataChangesInternal_ -= value; }
		}

		/// <summary>
		/// The flag is set before the event is raised, so handlers already read IsChanged as true.
		/// </summary>
		protected void RaiseMarketDataChanges()
		{
			IsChanged_ = true;
			if (MarketDataChangesInternal_ != null)
				MarketDataChangesInternal_(this, EventArgs.Empty);
		}

		protected C1.Win.C1FlexGrid.C1FlexGrid Grid
		{
			get { return Grid_; }
		}

		protected CMarketServiceBase MarketService
		{
			get { return MarketService_; }
		}

		protected object Query
		{
			get { return Query_; }
		}

		protected enmMarketObjectType Type
		{
			get { return Type_; }
		}

		public CDynamicTableCollection Table
		{
			get { return Table_; }
		}

		public bool IsChanged
		{
			get { return IsChanged_; }
			protected set { IsChanged_ = value; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The query is kept so SetView() can reload with it. Pending unit-of-work edits are
		/// cleared, and the service overload is chosen by the query's runtime type; any other
		/// query, including null, shows an empty CMarketData.
		/// </summary>
		public virtual void SetView(object query)
		{
			Query_ = query;
			Table.UnitOfWork.Clear();
			CMarketData data;
			if (query is CQueryCriteria)
				data = MarketService.GetMarketData(query as CMarketObjectQuery);
			else if (query is CMarketDataKeys)
				data = MarketService.GetMarketData(query as CMarketDataKeys);
			else
				data = new CMarketData();
			
			Table.Collection = data.Dictionary.Values;
			Table.RedrawAll();
			IsChanged = false;
		}

		public void SetView()
		{
			SetView(Query);
		}

		#endregion
		
		#region Private methods

		private void AddHandler(object sender, EventArgs e)
		{
			try
			{
				AddNew();
			}
			catch (Exception exc)
			{
				DraroVel.CGui.Exception(exc);
			}
		}

		private void RemoveHandler(object sender, EventArgs e)
		{
			try
			{
				Remove();
			}
			catch (Exception exc)
			{
				DraroVel.CGui.Exception(exc);
			}
		}

		private void PropertiesHandler(object sender, EventArgs e)
		{
			try
			{
				Properties();
			}
			catch (Exception exc)
			{
				DraroVel.CGui.Exception(exc);
			}
		}

		private void Grid_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				Properties();
			}
			catch (Exception exc)
			{
				DraroVel.CGui.Exception(exc);
			}
		}

		private void RestoreRemoved(object sender, EventArgs e)
		{
			// Rows may wrap their object in a CStateObject; it is unwrapped because Table.Restore
			// matches the removed objects themselves.
			ArrayList Collection = new ArrayList(Table.SelectedRows.Count);
			foreach (CRow row in Table.SelectedRows)
			{
				if (row.Object is CStateTableCollection.CStateObject)
					Collection.Add(((CStateTableCollection.CStateObject)row.Object).Object);
				else
					Collection.Add(row.Object);
			}
			Table.Restore(Collection);
		}

		private void ContextMenu_Popup(object sender, EventArgs e)
		{
			ContextMenu menu = Grid.ContextMenu;
			// The separator and Restore are visible only when SupportDeletedRestore allows them.
			// Remove is enabled for one or more selected rows, and Properties for exactly one. A
			// null SelectedRows disables both.
			bool supportRemove = SupportDeletedRestore(Table.SelectedRows);
			menu.MenuItems[3].Visible = supportRemove;
			menu.MenuItems[4].Visible = supportRemove;
			bool IsTableEmpty = (Table.SelectedRows == null);
			menu.MenuItems[2].Enabled = (!IsTableEmpty) && Table.SelectedRows.Count > 0;
			menu.MenuItems[1].Enabled = (!IsTableEmpty) && Table.SelectedRows.Count == 1;
		}

		#endregion
	
		#region Helpers
		public void AdjustColumns()
		{
			this.Table.Grid.AdjustColumns();
		}

		protected CMarketObject Create()
		{
			return CMarketObjectLogic.CreateMarketObject(Type);
		}
		
		/// <summary>
		/// Returning false hides the restore items; subclasses that support restoring removed rows
		/// override this.
		/// </summary>
		protected virtual bool SupportDeletedRestore(ICollection selectedRows)
		{
			return false;
		}

		public virtual void Dispose()
		{
			if (Table != null) Table.Dispose();
		}
		#endregion
	}
}
