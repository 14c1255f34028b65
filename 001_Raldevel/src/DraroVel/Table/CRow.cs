using System;
using System.Windows.Forms;

using System.Threading;

using C1.Win.C1FlexGrid;

namespace DraroVel.Table {
	/// <summary>
	/// Summary description for CGridRow.
	/// Wrapper class for flex grid or data grid row which contains data object
	/// </summary>
	public class CRow :IDisposable{
		
		/// <summary>
		/// Grid node which contains the object
		/// </summary>
		private CTable Table_;
		/// <summary>
		/// Data Object which shows the row data
		/// </summary>
		protected object Object_;
		/// <summary>
		/// Grid row for current table
		/// </summary>
		protected Row GridRow_;
		/// <summary>
		/// Table schema information for current node
		/// </summary>
		protected CTableMap TableMap_;
		/// <summary>
		/// TableType for current node
		/// </summary>
		protected Type TableType_;

		/// <summary>
		/// Constructor which initialize the teh object
		/// </summary>
		public CRow() {
		} 
		
		public virtual Type TableType { 
			get {return TableType_;}
		}

		/// <summary>
		/// Gets and sets grid node which conatins the row
		/// </summary>
		public CTable Table {
			get {return Table_;}
			set {Table_ = value;}
		}

		/// <summary>
		/// Gets and sets data which the row shows
		/// </summary>
		public virtual object Object {
			get {return Object_;}
			set {
				// Detach from the old object before replacing it, or its Changed event would keep
				// redrawing this row. A null object, or one without IHasChangedEvent, is simply
				// not subscribed.
				UnSubscribe();
				Object_ = value;
				Subscribe();
			}
		}

		/// <summary>
		/// Gets and sets grid row which the row is bound
		/// </summary>
		public Row GridRow {
			get {return GridRow_;}
			// The value must not be null, since its UserData is written below. The tag is a random
			// number from 0 to 9999.
			set {GridRow_ = value;
				Random rand=new Random();
				RowId=rand.Next(10000);
				GridRow_.UserData=RowId;
			}
		}

		/// <summary>
		/// Gets and sets schema information for current node
		/// </summary>
		public CTableMap TableMap {
			get {return TableMap_;}
			set {TableMap_ = value;}
		}

		/// <summary>
		/// Redraws the grid row
		/// </summary>
		public virtual void Redraw() {
			// Off the UI thread, Invoke re-enters this method on the grid's thread and blocks
			// until it returns.
			if(CTable.UseInvoke && Table_.Fg.InvokeRequired) Table_.Fg.Invoke(new ThreadStart(Redraw));
			else {
				try {
					CTableCollection table = this.Table as CTableCollection;
					if(TableMap != null) {
						TableMap.WriteRow(GridRow,Object);
					}
					// With no table map, the collection draws the row itself. With a map, it also
					// does so only when UseRedrawRowWithTableMap is set.
					if(TableMap == null || (table != null && table.UseRedrawRowWithTableMap)) {
						if(table != null) table.RedrawRow(this,Object);
					}
					if(table != null) table.Row_Redrawn(this);
				}
				catch(Exception exc) {
					// Failures are reported here and not rethrown to the caller or the event
					// source.
					CGui.Exception(exc);
				}
			}
		}

		/// <summary>
		/// Passes the value of the given column to the data object of the row
		/// </summary>
		public virtual void SetObject(string columnName) {
			CTableCollection table = this.Table as CTableCollection;
			if(table != null) table.SetObjectRow(this,Object,columnName);
		}

		/// <summary>
		/// Sets and gets indexer observations in the row
		/// </summary>
		public object this[string columnName] {
			get {
				object res = Table.Fg[GridRow.Index,columnName];
				return res;
			}
			set {
				Table.Grid.SetCellValue(Table.Fg,GridRow,columnName,value,Table.UseNanString);
			}
		}
		/// <summary>
		/// Checks if the row contains a grid row
		/// </summary>
		public bool Contains(RowColEventArgs e) {
			return (e.Row == GridRow.Index);
		}
		/// <summary>
		/// Checks if two grid rows are equal
		/// </summary>
		public bool Equals(Row gridRow) {
			return this.GridRow == gridRow;
		}
		#region subscribe
		/// <summary>
		/// Start listenint observations in the row for changes
		/// </summary>
		protected void Subscribe() {
			BaseClasses.IHasChangedEvent hasChanged = Object as BaseClasses.IHasChangedEvent;
			if(hasChanged != null) hasChanged.Changed +=new EventHandler(Object_Changed);
		}

		/// <summary>
		/// Stops listening to observations in the row
		/// </summary>
		protected void UnSubscribe() {
			BaseClasses.IHasChangedEvent hasChanged = Object as BaseClasses.IHasChangedEvent;
			// A new delegate still removes the handler, because delegates compare equal by target
			// and method.
			if(hasChanged != null) hasChanged.Changed -= new EventHandler(Object_Changed);
		}
		#endregion
		#region event handlers
		private void Object_Changed(object sender,EventArgs e) {
			// Changes are ignored while AutoChange is off.
			if(this.Table.AutoChange) Redraw();
		}
		#endregion
		#region IDisposable
		/// <summary>
		/// Disposes the object. In this case the row should stop listenig to data changes
		/// </summary>
		public void Dispose() {
		// Dispose of the assets we are holding.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Flag to make sure Dispose is called once.
		bool disposed=false;

		protected virtual void Dispose(bool disposing) {
			// Make sure Dispose has not been called.
			if(!disposed) {
				// Since we are disposing, we will clean up managed resources.
				if(disposing) {
					// Get rid of managed resources.
					UnSubscribe();
				}
			}
			// Once set, later calls skip UnSubscribe, so unsubscribing happens at most once.
			disposed=true;
		}

		/// <summary>
		/// This destructor will run only if the Dispose method 
		/// does not get called.
		/// </summary>
		~CRow() {
		// Do not re-create Dispose clean-up code here.
			Dispose(false);
		}
		#endregion
		
		private int RowId;
	}
}
