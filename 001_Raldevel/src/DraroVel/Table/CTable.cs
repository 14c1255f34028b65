/*
 * Binds a list of CRow objects to a C1FlexGrid, giving each row one grid row, and keeps the two in
 * step through AddRow, RemoveRow and ClearRows. Setup wraps the grid in a CGrid, starts an empty
 * row list, applies styling through the overridable SetGrid and hooks the grid's BeforeEdit and
 * AfterEdit events. Each edit event goes to every row whose Contains accepts the event args, then
 * to an overridable per-row handler. After an edit, the column name is passed to the row's
 * SetObject and the row is redrawn. Disposal unhooks the events and disposes the rows.
 */
using System;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using System.Collections;

namespace DraroVel.Table
{
	public abstract class CTable : IDisposable
	{
		protected CGrid Grid_; 
    	protected ArrayList Rows_;

        public CTable(C1.Win.C1FlexGrid.C1FlexGrid flexGrid)
		{
			Setup(flexGrid);
        }


		/// <summary>
		/// A null grid is replaced by a new, unattached C1FlexGrid, so Grid_ and Fg are never null
		/// after construction.
		/// </summary>
		private void Setup(C1.Win.C1FlexGrid.C1FlexGrid flexGrid)
		{
			if (flexGrid==null) flexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			Grid_ = new CGrid(flexGrid);
            Rows_ = new ArrayList();

            SetGrid();
			
            Subscribe();
		}

		#region Construction  --------------------------------------------------------------
		
		protected virtual void SetGrid()
		{
			Grid.SetStyle();
			Grid.SetGrid(0, 0, 1, 0);
			Fg.AutoResize = true;
			Fg.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Columns;
			Fg.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;			
			Fg.AutoClipboard = true; 
			Fg.AllowMerging = AllowMergingEnum.Nodes;
			Fg.ExtendLastCol = false;
			Grid.SelectWholeRows = false;
			Fg.FocusRect = FocusRectEnum.None;
			
		}

		public C1.Win.C1FlexGrid.C1FlexGrid Fg 
		{
			get { return Grid_.Fg; }
			// Setup creates a fresh empty Rows_, so the rows of the old grid are disposed and
			// dropped; the following Redraw only autosizes the new grid's columns.
			set { DisposeTable(); Setup(value); Redraw(); }
		}

		public CGrid Grid 
		{
			get { return Grid_; }
		}

		public ICollection Rows
		{
			get { return (ICollection)Rows_; }
		}

		protected void AddRow(CRow row, Row gridRow)
		{
			// A row with a null TableType fits any table; otherwise this table's concrete type
			// must equal TableType or derive from it, e.g. a row typed for CTable is accepted by
			// every subclass.
			if (row.TableType!=null && !GetType().IsSubclassOf(row.TableType) && GetType() != row.TableType) 
				throw new ApplicationException("This row is not compatible with the table.");
			row.Table = this;
			row.GridRow = gridRow;
			row.Redraw();
			Rows_.Add(row);
		}

		public void AddRow(CRow row)
		{			
			Row gridRow = Fg.Rows.Add();
			AddRow(row, gridRow);
		}

		public void AddRows(ICollection rows)
		{
			// Grid rows are added in one block at the end and then paired with the CRows in
			// enumeration order; with 3 grid rows and 2 new CRows, they get grid rows 3 and 4.
			int insertRow = Fg.Rows.Count;
			Fg.Rows.InsertRange(insertRow, rows.Count);
			foreach(CRow row in rows)
			{
				Row gridRow = Fg.Rows[insertRow++];
				AddRow(row, gridRow);
			}
		}

	    public void RemoveRow(CRow Row)
		{
			Rows_.Remove(Row);
			// The grid row is removed only if the grid still holds it; the CRow is dropped from
			// the list and disposed either way.
			if (Fg.Rows.Contains(Row.GridRow)) Fg.Rows.Remove(Row.GridRow);
			Row.Dispose();
		}

		public void ClearRows()
		{
			// Keeps grid row 0 and removes every other grid row, including any not owned by a
			// CRow; with only row 0 present the range is empty.
			Fg.Rows.RemoveRange(1, Fg.Rows.Count-1);			
			foreach(CRow row in Rows) row.Dispose();
			Rows_.Clear();
		}

		#endregion
		#region Redrawing  ------------------------------------------------------------------

		public virtual void Redraw()
		{
			foreach(CRow row in Rows_) row.Redraw();
			Fg.AutoSizeCols();
		}

		public void RemoveObject(object Object)
		{
			// Loops over a copy because RemoveRow changes Rows_; matching uses reference equality,
			// so every row bound to the same object is removed.
			foreach(CRow row in new ArrayList(Rows_))
				if (row.Object==Object)
					RemoveRow(row);			
		}

        #endregion
		#region Selecting, Retrieving && Setting  -------------------------------------------
        public CRow GetRowByGridRow(C1.Win.C1FlexGrid.Row gridRow)
        {
            // Linear search over Rows_; returns null when no CRow owns the grid row.
            CRow r = null;
            foreach(CRow row in Rows)
            {
                if (row.GridRow == gridRow)
                {
                    r = row;                    
                    break;
                }
            }
            return r;
        }

		public IList SelectedRows
		{
			get
			{
				ArrayList result = new ArrayList();
				foreach(CRow row in Rows)
				{
					// ListBox mode reads each grid row's own Selected flag, while other modes test
					// whether the row index lies inside the current selection range.
					if (Fg.SelectionMode == SelectionModeEnum.ListBox)
					{
						if (row.GridRow.Selected) result.Add(row);
					}
					else
					{
						if (Fg.Selection.ContainsRow(row.GridRow.Index)) result.Add(row);
					}
				}
				return result;
			}
			set
			{
				// The setter acts only in ListBox mode; in other modes assignments are ignored.
				if (Fg.SelectionMode == SelectionModeEnum.ListBox)
				{
					foreach(CRow row in Rows) row.GridRow.Selected = value.Contains(row);
				}
			}
		}
		
		public IList SelectedObjects
		{
			get
			{
				ArrayList result = new ArrayList();
				foreach(CRow row in SelectedRows) result.Add(row.Object);
				return result;
			}
		}

		public int SelectedObjectsCount
		{
			get
			{
				int  result = 0;
				// Each access of SelectedObjects rescans every row, so this getter scans twice.
				if (SelectedObjects!=null) result = SelectedObjects.Count;
				return result;
			}
		}

		public object SelectedObject
		{
			get
			{
				object result = null;
				// Returns the first selected row's object in Rows_ order, or null when nothing is
				// selected.
				if (SelectedObjectsCount !=0) result = SelectedObjects[0];
				return result;
			}
		}

		#endregion
		#region Debugging  ------------------------------------------------------------------

		public string DebugInfo
		{
			get
			{
				string result = "";
				result += "Rows.\n";
				foreach (CRow row in Rows)
				{
					result += row.GridRow.Index + "\n"; 
				}
				return result;
			}
		}
		
		#endregion
		#region Event Handling  -------------------------------------------------------------

		private void fg_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// Matching rows are collected first so handlers that change Rows_ do not disturb the
			// enumeration.
			ArrayList rows = new ArrayList();
			foreach(Object o in Rows)
			{
				CRow row = (CRow)o;
				if (row.Contains(e)) rows.Add(row); 
			}

			foreach(Object o in rows)
			{
				CRow row = (CRow)o;
				OnAfterEditRow(row, e);	
			}
		}

		protected virtual void OnAfterEditRow(CRow row, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			try
			{
				// The column's Name serves as the property name; any failure is logged through
				// CGui.Exception and optionally shown, and is not rethrown.
				string PropertyName = Fg.Cols[e.Col].Name;
				row.SetObject(PropertyName);
				row.Redraw();
			}
			catch(Exception exception)
			{
				CGui.Exception(exception);
				ShowErrorMessageIfNeeded(exception);
			}
		}

		//Editing enablers 
		private void fg_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			ArrayList rows = new ArrayList();
			foreach(Object o in Rows)
			{
				CRow row = (CRow)o;
				if (row.Contains(e)) rows.Add(row); 
			}

			foreach(Object o in rows)
			{
				CRow row = (CRow)o;
				OnBeforeEditRow(row, e);	
			}

		}

		/// <summary>
		/// Empty hook; derived tables override it to act before a cell of the row is edited.
		/// </summary>
		public virtual void OnBeforeEditRow(CRow row, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
		}




		protected void Subscribe()
		{
			Fg.AfterEdit += new RowColEventHandler(fg_AfterEdit);
			Fg.BeforeEdit += new RowColEventHandler(fg_BeforeEdit);
		}

		protected void UnSubscribe()
		{
			// Unhooking with new delegate instances works because delegates compare equal when
			// target and method match.
			Fg.AfterEdit -= new RowColEventHandler(fg_AfterEdit);
			Fg.BeforeEdit -= new RowColEventHandler(fg_BeforeEdit);
		}

		#endregion
		#region AutoChange  -----------------------------------------------------------------

		private bool AutoChange_ = true;
		public bool AutoChange 
		{
			get { return AutoChange_; }
			set { AutoChange_ = value; }
		}

        #endregion
        #region Disposing  ------------------------------------------------------------------
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);            
            GC.SuppressFinalize(this);            
        }
        
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops; the finalizer path skips DisposeTable,
            // since the rows and grid are managed objects.
            if(!this.disposed)
            {
                if(disposing)
                {                    
                    DisposeTable();
                }                
            }
            disposed = true;            
        }

        private void DisposeTable()
        {
            UnSubscribe();
            // Rows are disposed but stay in Rows_ and in the grid.
            foreach(CRow row in Rows) row.Dispose();
        }

        ~CTable()      
        {
            Dispose(false);
        }

        #endregion
        #region Draw as + with Excel  --------------------------------------------------------------
        public bool UseNanString
		{
			get { return UseNanString_; }
			set { UseNanString_ = value; }
		}
		private bool UseNanString_ = true;

        #endregion
	
		#region Static useInvoke
		/// <summary>
		/// Static, so one setting is shared by every table.
		/// </summary>
		public static bool UseInvoke
		{
			get { return UseInvoke_; }
			set { UseInvoke_ = value; }
		}
		private static bool UseInvoke_ = true;
		#endregion

        #region Error handling
		public bool ShowErrorMessages
		{
			get { return ShowErrorMessages_; }
			set { ShowErrorMessages_ = value; }
		}
		private bool ShowErrorMessages_ = true;

		protected void ShowErrorMessage(Exception e)
		{
			// Passes no owner window, with a fixed text for every error.
			CGui.MessageBox(null, e, "You have entered an incorrect value.", true);
		}		

		protected void ShowErrorMessageIfNeeded(Exception e)
		{
			if (ShowErrorMessages) ShowErrorMessage(e);			
		}

		#endregion
	}
}
