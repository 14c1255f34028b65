/*
 * Shows the objects of a collection as rows of a C1FlexGrid and optionally groups them under tree
 * node rows. Table maps, keyed by object type with a default map as fallback, define the grid
 * columns in SetGrid, write objects into rows, read edited cells back and decide which cells can
 * be edited. RedrawAll rebuilds the whole grid: RedrawRows turns the collection, or the current
 * page of it, into CRow objects, then RedrawHierarchy sorts by the hierarchy columns, inserts node
 * rows and writes the node captions. The IsRedrawingAll flag stops Row_Redrawn from refreshing
 * parent captions row by row while the full rebuild is running. The paging properties only change
 * state and raise events, and the next RedrawRows applies them.
 */
using System;
using System.Collections;

namespace DraroVel.Table
{
	/// <summary>
	/// Represents a collection of a certain class, that can be displayed using CFlexGrid. 
	/// For collections of IHasChildren or CSpreadSheetRange objects use CTable2.
	/// </summary>
	public class CTableCollection : CTable
	{
		/// <summary>
		/// The objects to display. RedrawRows enumerates it on each rebuild, and PagesCount derives
		/// the page count from its Count.
		/// </summary>
		private ICollection Collection_ = new ArrayList();
		/// <summary>
		/// Maps table maps by the exact object Type. Lookups fall back to TableMapDefault when a
		/// type has no entry.
		/// </summary>
		private IDictionary TableMaps_ = new Hashtable();
		/// <summary>
		/// When set to a CRow subclass, CreateRow builds rows of this type by reflection instead of
		/// plain CRow objects.
		/// </summary>
		private Type RowType_ = null;
		private CTableMap TableMapDefault_ = null;		
		private bool IsRedrawingAll_ = false;
        private bool UseRedrawRowWithTableMap_ = false;
        private bool HierarchyEnabled_ = true;

		public CTableCollection(C1.Win.C1FlexGrid.C1FlexGrid flexGrid): base(flexGrid)
        { 
        }
		public CTableCollection(C1.Win.C1FlexGrid.C1FlexGrid flexGrid, BaseClasses.IPropertiesInfo propertiesInfo):this(flexGrid,new CTableMap[] {new CTableMap(propertiesInfo)})
		{ }
		public CTableCollection(C1.Win.C1FlexGrid.C1FlexGrid flexGrid, CTableMap tableMap):this(flexGrid,new CTableMap[] {tableMap})
		{ }        
        
		/// <summary>
		/// The first map becomes the default, so an empty array throws before anything is
		/// registered. Each map is keyed by its Type, and Hashtable.Add throws on a second map for
		/// the same Type. SetGrid runs only after all maps are registered, because it builds the
		/// columns from them.
		/// </summary>
		public CTableCollection(C1.Win.C1FlexGrid.C1FlexGrid flexGrid, CTableMap[] tableMaps):base(flexGrid)
		{            
			this.TableMapDefault = tableMaps[0];
            foreach(CTableMap tableMap in tableMaps)
                TableMaps.Add(tableMap.Type, tableMap);           
			SetGrid();
		}		

		protected override void SetGrid()
		{
			base.SetGrid();

			// Columns come from every registered map, with the default map first. A column name
			// shared by several maps is added only once, because of the Contains check below.
			ICollection tableMaps = GetTableMaps();
			if(tableMaps.Count != 0)
			{
				Grid.SelectWholeRows = true;
				foreach(CTableMap tableMap in tableMaps)				
					foreach(CTableColumnMap tableColumnMap in tableMap.TableColumnsMap)
					{
                        try 
                        {
                            string caption   = tableColumnMap.ColumnName;
                            string fieldName = tableColumnMap.ColumnName;
                            string formatString = tableColumnMap.FormatString;
                            Type   type  = tableColumnMap.PropertyType;
                            bool allowEditing = tableColumnMap.AllowEditing;
                            // A single editable column switches the whole grid to editing and
                            // turns off whole-row selection. Editing of the other columns is then
                            // limited by OnBeforeEditRow.
                            if(allowEditing)
                            {
                                this.Fg.AllowEditing = true;
                                Grid.SelectWholeRows = false;
                            }
                            if(!Fg.Cols.Contains(caption))
                                Grid.AddColumn(caption, fieldName, type, formatString,allowEditing);
                        }
                        catch (Exception ex)
                        {
                            // A column that fails is reported and skipped, and the remaining
                            // columns are still added.
                            CGui.Exception(ex);
                            continue;
                        }
					}				
			}
		}

        /// <summary>
        /// Builds the row for one object. With a CRow-derived RowType, the row comes from that
        /// type's public constructor that accepts the object's runtime type. Otherwise it is a
        /// plain CRow carrying the object and the map for its exact type, or the default map.
        /// </summary>
        public virtual CRow CreateRow(object obj)
        {
            CRow row = null;
            if(RowType != null && RowType.IsSubclassOf(typeof(CRow)))
            {
                Type objType = obj.GetType();
                System.Reflection.ConstructorInfo constructor = RowType.GetConstructor(new Type[] {objType});
                row = constructor.Invoke(new object[] {obj}) as CRow;												
            }
            else
            {					        
                row = new CRow();
                row.Object = obj;
                Type objType = obj.GetType();
                CTableMap tableMap = TableMaps[objType] as CTableMap;
                if(tableMap == null)
                    tableMap = TableMapDefault;
                row.TableMap = tableMap;
            }
            return row;					
        }

        /// <summary>
        /// Scans all rows, so when several rows hold equal objects the last one is returned.
        /// Returns null if none matches.
        /// </summary>
        public CRow GetRow(object obj)
        {
            CRow row = null;
            foreach(CRow r in Rows)
            {
                if(r.Object.Equals(obj))
                    row = r;
            }
            return row;
        }

		public void AddObject(object obj)
		{
			CRow newRow = CreateRow(obj);
			if(newRow != null)
				AddRow(newRow);
		}
		
        #region Collection
		public virtual ICollection Collection 
		{ 
			get 
			{
				return Collection_;
			}
			set
			{
				Collection_ = value;
			}
		}

		public Type RowType 
		{ 
			get 
			{
				return RowType_;
			}
			set
			{
				RowType_ = value;
			}
		}
		
		public CTableMap TableMapDefault 
		{ 
			get 
			{
				return TableMapDefault_;
			}
			set
			{
				TableMapDefault_ = value;
			}
		}

		public IDictionary TableMaps
		{	
			get 
			{
                return TableMaps_;
			}
			set 
			{
                TableMaps_ = value;
			}
		}
		/// <summary>
		/// Returns the default map first, followed by each other registered map that is not already
		/// in the list. A map registered under several types therefore appears once.
		/// </summary>
		public ICollection GetTableMaps()
		{
			ArrayList list = new ArrayList();
			if(TableMapDefault != null)
				list.Add(TableMapDefault);
            if(TableMaps != null)
                foreach(CTableMap tableMap in TableMaps.Values)
				{
                    if(!list.Contains(tableMap))
                        list.Add(tableMap);
				}			
			return list;
		}

		/// <summary>
		/// Looks up the exact runtime type only, with no search of base types. An unregistered type
		/// gets TableMapDefault, which may be null.
		/// </summary>
		public CTableMap GetTableMapForType(Type objectType)
		{
			CTableMap tableMap = TableMaps[objectType] as CTableMap;
			if(tableMap == null)
				tableMap = TableMapDefault;
			return tableMap;
		}
        #endregion
        #region Redraw
		
		/// <summary>
		/// Painting is switched off while rows are rebuilt and grouped, and switched back on before
		/// rows are auto-sized. The flag set here lets Row_Redrawn skip per-row parent updates,
		/// because RedrawHierarchy refreshes every parent row itself.
		/// </summary>
		public virtual void RedrawAll()
		{						
			// Changing from another thead need to invoke this method			
			if(this.Fg.InvokeRequired && UseInvoke)
			{
				// The call is marshalled to the grid's UI thread and the current call returns. The
				// rebuild then runs on that thread.
				this.Fg.Invoke(new System.Threading.ThreadStart(RedrawAll));
				return;
			}

	
			IsRedrawingAll_ = true;
			this.Fg.Redraw = false;
			RedrawRows();			
			RedrawHierarchy();
			if(AdjustColumns)
				this.Grid.AdjustColumns();				
            this.Grid.RestoreSorting();
			this.Fg.Redraw = true;
            if(AutoSizeRows)
                this.Fg.AutoSizeRows();
			IsRedrawingAll_ = false;
		}

		/// <summary>
		/// Clears the grid and rebuilds every row. In paged mode, only objects whose zero-based
		/// position falls within CurrentPage are turned into rows. For example, with PageSize 100
		/// and CurrentPage 1, items 100 to 199 are shown. Rows are collected first and added in one
		/// AddRows call.
		/// </summary>
		protected virtual void RedrawRows()
		{
			ClearRows();
			ArrayList list = new ArrayList();			
			if(MultyPageView)
			{				
				int page = 0;
				int count = 0;
				foreach(object obj in Collection)
				{
					if(page == CurrentPage)
					{
						CRow row = CreateRow(obj);
						if(row != null)
							list.Add(row);
					}
					count++;
					// After every PageSize objects the counter resets and the page number
					// advances. The enumeration still runs to the end of the collection.
					if(count >= PageSize)
					{
						count = 0;
						page++;
					}						
				}
			}
			else
			{
				foreach(object obj in Collection)
				{
					CRow row = CreateRow(obj);
					if(row != null)
						list.Add(row);
				}								
			}
					
			AddRows(list);

		}

		public virtual void RedrawRow(CRow row, object obj)
		{
			// The map for the object's type, or the default map, writes the row; otherwise
			// each grid column is filled from the property of the same name.
			CTableMap tableMap = GetTableMapForType(row.Object.GetType());
			if(tableMap != null)
				tableMap.WriteRow(row.GridRow, row.Object);
			else
			{
				// The lookup type comes from row.Object, while the property values are read from
				// obj.
				Type objType = row.Object.GetType(); 
				foreach(string propertyName in this.Grid.ColumnsNames)
				{				
                    try 
                    {
                        System.Reflection.PropertyInfo info = objType.GetProperty(propertyName);								
                        if(info != null && info.CanRead)
                        {					
                            object propertyValue = info.GetValue(obj, null);
                            row[propertyName] = propertyValue;
                        }
                    } 
                    catch 
                    {
                        // A property that throws while being read shows the text "Error" in its
                        // cell. If even that assignment fails, the cell is left unchanged.
                        try
                        {
                            row[propertyName] = "Error";
                        }
                        catch
                        {}
                    }
				}
			}
		}

		/// <summary>
		/// Copies the edited cell of columnName back into the object. The table map does this when
		/// one exists, and reflection sets the same-named writable property otherwise. A failure is
		/// reported and shown as a message instead of being thrown.
		/// </summary>
		public virtual void SetObjectRow(CRow row, object obj, string columnName)
		{
			CTableMap tableMap = GetTableMapForType(obj.GetType());
			try
			{
				if(tableMap != null)
				{
					tableMap.ReadRow(row.GridRow, row.Object, columnName);
				}
				else
				{
					Type objType = row.Object.GetType(); 
                    System.Reflection.PropertyInfo info = objType.GetProperty(columnName);								
			
                    if(info != null && info.CanWrite)
                    {
						object value = row[columnName];
                        info.SetValue(obj, value, null);						
                    }
				}
			}
			catch(Exception ex)
			{
				CGui.Exception(ex);
				ShowErrorMessageIfNeeded(ex);
			}			
		}

        /// <summary>
        /// After a single data row changes in hierarchy-column mode, each of its ancestor node rows
        /// is redrawn, because node captions are taken from the data rows beneath them.
        /// </summary>
        internal void Row_Redrawn(CRow row)
        {
            C1.Win.C1FlexGrid.Row gridRow = row.GridRow;
            if(IsRedrawingAll == false && 
                HierarchyMode == enmHierarchyModes.HierarchyColumns && 
                       gridRow.IsNode == false)
            {
                C1.Win.C1FlexGrid.Row[] parents = GetParentRows(gridRow);
                foreach(C1.Win.C1FlexGrid.Row parent in parents)
                    RedrawParentRow(parent);
            }
        }

        public bool IsRedrawingAll
        {
            get { return IsRedrawingAll_; }
        }

        #endregion

        #region Hierarchy

        public bool HierarchyEnabled
        {
            get {return HierarchyEnabled_;}
            set 
            {
                // Only a real change triggers the full RedrawAll.
                if(HierarchyEnabled_ != value)
                {
                    HierarchyEnabled_ = value;
                    RedrawAll();
                }
            }
        }
        
        public enum enmHierarchyModes
        {
            None,
            IHasChildren,
            HierarchyColumns
        };

        /// <summary>
        /// The getter reports HierarchyColumns mode whenever hierarchy columns are set, whatever
        /// value was stored. Setting None or IHasChildren clears the columns, so the stored mode is
        /// returned again.
        /// </summary>
        public enmHierarchyModes HierarchyMode
        {
            get 
            {
                if(HierarchyColumns != null && HierarchyColumns.Length > 0)
                    HierarchyMode_ = enmHierarchyModes.HierarchyColumns;
                return HierarchyMode_;
            }
            set 
            {
                HierarchyMode_ = value;
                if(value == enmHierarchyModes.None
                    || value == enmHierarchyModes.IHasChildren)
                {
                    HierarchyColumns = null;
                }                    
            }
        }
		
		private enmHierarchyModes HierarchyMode_ = enmHierarchyModes.None;

        public string[] HierarchyColumns
        {
            get {return HierarchyColumns_;}
            set {HierarchyColumns_ = value;}
        }
        private string[] HierarchyColumns_;

        public bool UseCustomHierarchy
        {
            get { return UseCustomHierarchy_; }
            set { UseCustomHierarchy_ = value; }
        }

        private bool UseCustomHierarchy_ = false;

        /// <summary>
        /// Runs only when hierarchy is enabled and hierarchy columns are set. The tree is drawn in
        /// column 0. Sorting must come first, because both grouping strategies only compare
        /// neighbouring rows.
        /// </summary>
        protected void RedrawHierarchy()
        {
            if(HierarchyEnabled)
                if(HierarchyColumns != null && HierarchyColumns.Length > 0)
                {
                    Fg.Tree.Column = 0;
                    Fg.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Complete;                                        
                    SortHierarchyColumns();

                    if(UseCustomHierarchy == false)
                        RedrawHierarchyStandard();
                    else
                        RedrawHierarchyCustom();                    

                    RedrawParentRows();
                }
        }

        protected void RedrawHierarchyStandard()
        {
            // Removes earlier node rows, then groups once per hierarchy column. The level rises
            // with the column order, so the first column forms the outermost level.
            Fg.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.Clear);
            int level = 0;
            foreach(string columnName in HierarchyColumns)
            { 
                C1.Win.C1FlexGrid.Column column = Fg.Cols[columnName];
                Fg.Subtotal(C1.Win.C1FlexGrid.AggregateEnum.None, level++, column.Index, column.Index, "{0}");
            }
        }

        /// <summary>
        /// Walks the data rows and inserts node rows wherever the hierarchy values differ from the
        /// previous data row. The starting values are all null, so the first row gets a full set of
        /// nodes unless all of its values are null. Example with columns [A, B]: rows (x,1), (x,1),
        /// (x,2) get nodes at levels 0 and 1 before the first row, and one level-1 node before the
        /// third.
        /// </summary>
        protected void RedrawHierarchyCustom()
        {
            object[] lastHierarchyValues = 
                new object[HierarchyColumns.Length];

            int rowsCount = Fg.Rows.Count;
            for(int rowIndex = Fg.Rows.Fixed; rowIndex < rowsCount; rowIndex++)
            {
                C1.Win.C1FlexGrid.Row gridRow = Fg.Rows[rowIndex];
                object[] hierarchyValues = 
                    GetHierarchyColumnsValues(gridRow);

                if(! ArraysEqual(hierarchyValues, lastHierarchyValues))
                {   
                    int addedRowsCount = 
                        AddParentRows(lastHierarchyValues, hierarchyValues, rowIndex);

                    // Inserted nodes push the current data row down. Advancing both the end and
                    // the index by the number added lands the loop on the next data row and still
                    // reaches the last one.
                    rowsCount += addedRowsCount;
                    rowIndex += addedRowsCount;
                }

                lastHierarchyValues = hierarchyValues;
            }
        }

        /// <summary>
        /// Clears the sort flags of all columns, then marks only the hierarchy columns ascending.
        /// Equal hierarchy values therefore end up in adjacent rows.
        /// </summary>
        protected void SortHierarchyColumns()
        {
            for(int colIndex = 0; colIndex < Fg.Cols.Count; colIndex++)
                Fg.Cols[colIndex].Sort = C1.Win.C1FlexGrid.SortFlags.None;
            
            foreach(string columnName in HierarchyColumns)
            {
                C1.Win.C1FlexGrid.Column column = Fg.Cols[columnName];
                column.Sort = C1.Win.C1FlexGrid.SortFlags.Ascending;
            }

            Fg.Sort(C1.Win.C1FlexGrid.SortFlags.UseColSort, 0, Fg.Cols.Count - 1);
        }

        protected void RedrawParentRows()
        {
            // The row count is read once, which is enough because this loop inserts no rows.
            int lastRowIndex = Fg.Rows.Count;
            for(int rowIndex = Fg.Rows.Fixed; rowIndex < lastRowIndex; rowIndex++)
            {
                C1.Win.C1FlexGrid.Row gridRow = Fg.Rows[rowIndex];
                if(gridRow.IsNode)
                    RedrawParentRow(gridRow);
            }
        }

        /// <summary>
        /// A node row has no data of its own, so its values are taken from the first data row below
        /// it.
        /// </summary>
        protected void RedrawParentRow(C1.Win.C1FlexGrid.Row parentRow)
        {
            object[] columnsValues = 
                GetHierarchyColumnsValues(parentRow, true);

            ICollection childObjects = GetChildObjects(parentRow);

            RedrawParentRow(parentRow, parentRow.Node.Level, columnsValues, childObjects);
        }

        protected virtual void RedrawParentRow(C1.Win.C1FlexGrid.Row row, 
            int level, object[] columnsValues, ICollection childObjects)
        {
            // A node shows the value of the hierarchy column for its own level. For example, with
            // columns [Region, City], a level-1 node shows the City of its first data row.
            string value = Convert.ToString(columnsValues[level]);

            Fg.SetData(row.Index, 0, value, false);            
        }

        protected virtual void SetParentRowStyle(C1.Win.C1FlexGrid.Row parentRow, int level)
        {
            // Only levels 0 to 5 get the style named "Subtotal" plus the level. Deeper nodes keep
            // their current style.
            if(level >= 0 && level <= 5)
            {
                string styleName = "Subtotal" + level.ToString();
                C1.Win.C1FlexGrid.CellStyle s = Fg.Styles[styleName];
                parentRow.Style = s;
            }
        }

        /// <summary>
        /// Finds the first hierarchy column whose value changed, then inserts one node for that
        /// level and for each deeper level at rowIndex. It returns the number inserted, which is
        /// zero when all values are equal.
        /// </summary>
        protected int AddParentRows(object[] previousValues, 
            object[] currentValues, int rowIndex)
        {
            int level = 0;
            int addedNodes = 0;
            for(int i = 0; i < previousValues.Length; i++)
            {
                if(ValuesEqual(previousValues[i], currentValues[i]))
                {
                    level++;
                }
                else
                {
                    while(level < previousValues.Length)
                    {
                        C1.Win.C1FlexGrid.Row newRow = 
                            Fg.Rows.Insert(rowIndex++);
                        newRow.IsNode = true;
                        newRow.Node.Level = level;
                        //// Ustawianie stylu wiersza rodzica
                        SetParentRowStyle(newRow, level);
                        level++;
                        addedNodes++;
                    }

                    break;
                }
            }

            return addedNodes;
        }

        /// <summary>
        /// When searchNonParentRow is set for a node row, the values come from the next data row.
        /// If no data row follows, the node row itself is read. The values are returned in
        /// HierarchyColumns order.
        /// </summary>
        protected object[] GetHierarchyColumnsValues(C1.Win.C1FlexGrid.Row row, bool searchNonParentRow)
        {
            if(row.IsNode && searchNonParentRow)
            {
                int index = row.Index + 1;

                for(;index < Fg.Rows.Count; index++)
                {
                    C1.Win.C1FlexGrid.Row nextRow = Fg.Rows[index];
                    if(! nextRow.IsNode)
                    {
                        row = nextRow;
                        break;
                    }
                }
            }

            string[] columnNames = HierarchyColumns;
            object[] values = new object[columnNames.Length];
            for(int i = 0; i < values.Length; i++)
            {
                string columnName = columnNames[i];
                object value = row[columnName];
                values[i] = value;                
            }
            return values;
        }

        protected object[] GetHierarchyColumnsValues(C1.Win.C1FlexGrid.Row row)
        {
            return GetHierarchyColumnsValues(row, false);
        }

        /// <summary>
        /// The node's cell range starts at the node row itself, so the loop begins one row later.
        /// Nested node rows are skipped, which leaves every data row of the whole subtree.
        /// </summary>
        public C1.Win.C1FlexGrid.Row[] GetChildRows(C1.Win.C1FlexGrid.Row parentRow)
        {
            C1.Win.C1FlexGrid.Node parentNode = parentRow.Node;
            if(parentNode == null || parentRow.IsNode == false)
                throw new ApplicationException("Passed row is not a node row."); 

            C1.Win.C1FlexGrid.CellRange range = parentNode.GetCellRange();
            ArrayList list = new ArrayList();

            for(int i = range.r1 + 1; i <= range.r2; i++)
            {
                C1.Win.C1FlexGrid.Row row = Fg.Rows[i];
                if(row.IsNode == false)
                    list.Add(row);
            }

            return (C1.Win.C1FlexGrid.Row[])list.ToArray(typeof(C1.Win.C1FlexGrid.Row));
        }

        /// <summary>
        /// For a node row the search starts at its parent. For a data row it starts at the node
        /// that holds it. The result runs from the nearest ancestor up to the root.
        /// </summary>
        public C1.Win.C1FlexGrid.Row[] GetParentRows(C1.Win.C1FlexGrid.Row row)
        {
            ArrayList parents = new ArrayList();
            C1.Win.C1FlexGrid.Node node = null;

            if(row.IsNode)
                node = row.Node.GetNode(C1.Win.C1FlexGrid.NodeTypeEnum.Parent);
            else
                node = row.Node;

            while(node != null)
            {
                parents.Add(node.Row);
                node = node.GetNode(C1.Win.C1FlexGrid.NodeTypeEnum.Parent);
            }

            return (C1.Win.C1FlexGrid.Row[])parents.ToArray(typeof(C1.Win.C1FlexGrid.Row));
        }
        
        /// <summary>
        /// Grid rows without a matching CRow are left out, so the result can be shorter than the
        /// list of child rows.
        /// </summary>
        protected ICollection GetChildObjects(C1.Win.C1FlexGrid.Row parentRow)
        {
            C1.Win.C1FlexGrid.Row[] childRows = GetChildRows(parentRow);
            ArrayList objects = new ArrayList(childRows.Length);
            foreach(C1.Win.C1FlexGrid.Row childRow in childRows)
            {
                CRow curveRow = GetRowByGridRow(childRow);
                if(curveRow != null)
                    objects.Add(curveRow.Object);
            }
            return objects;
        }

        /// <summary>
        /// Compares position by position over the length of rhs. Both arrays come from
        /// HierarchyColumns and have that length.
        /// </summary>
        protected bool ArraysEqual(object[] rhs, object[] lhs)
        {
            for(int i = 0; i < rhs.Length; i++)
            {
                object rhsValue = rhs[i];
                object lhsValue = lhs[i];
                if(! ValuesEqual(rhsValue, lhsValue))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Two nulls count as equal and a single null as different. Otherwise the result follows
        /// the Equals of rhs.
        /// </summary>
        protected bool ValuesEqual(object rhs, object lhs)
        {
            bool equal;
            if(rhs == null && lhs == null)
                equal = true;
            else if(rhs == null && lhs != null)                
                equal = false;
            else if(rhs != null && lhs == null)
                equal = false;
            else
                equal = rhs.Equals(lhs);

            return equal;
        }

        #endregion

        #region Paging

        public int PageSize
		{
			get { return PageSize_;}
			// Rejects zero and negative sizes. After the change event, CurrentPage is moved back
			// to the last page if it now lies beyond the end. With an empty collection PagesCount
			// is 0 and no clamping happens.
			set 
			{
				if(value <= 0)
					throw new ArgumentException("PageSize must be a positive integer.");
				PageSize_ = value;
				if(PageSizeChanged != null)
					PageSizeChanged(this, new EventArgs());
				if(PagesCount <= CurrentPage && PagesCount != 0)
					CurrentPage = PagesCount - 1;
			}
		}
		
		public int PagesCount
		{
			get 
			{
				// Rounds up. For example, 250 objects with PageSize 100 give 2 + 1 = 3 pages, and
				// 200 objects give exactly 2.
				if(this.Collection.Count % PageSize == 0)
					return this.Collection.Count / PageSize;
				else
					return this.Collection.Count / PageSize + 1;
			}
		}

		private int PageSize_ = 100;
		
		public int CurrentPage 
		{
			get { return CurrentPage_;}
			// Rejects negative values only. A page beyond PagesCount is accepted and simply yields
			// no rows in RedrawRows.
			set 
			{
				if(value < 0)
					throw new ArgumentException("CurrentPage must be a positive integer.");
				CurrentPage_ = value;
				if(CurrentPageChanged != null)
					CurrentPageChanged(this, new EventArgs());
			}

		}

		public bool MultyPageView
		{
			get { return MultyPageView_;}
			set 
			{
				MultyPageView_ = value;
				if(MultyPageViewChanged != null)
					MultyPageViewChanged(this, new EventArgs());
			}
		}	

		public event EventHandler CurrentPageChanged;
		public event EventHandler PageSizeChanged;
		public event EventHandler MultyPageViewChanged;

		private int CurrentPage_ = 0;

		private bool MultyPageView_ = false;
		#endregion

        /// <summary>
        /// Cancels the edit when the object's map has no column map for the column's caption. When
        /// no map exists at all, nothing is cancelled here.
        /// </summary>
        public override void OnBeforeEditRow(CRow row, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            object obj = null;
            Type type = null;
            obj = row.Object;
            type = obj.GetType();
            CTableMap tableMap = GetTableMapForType(type);
            if(tableMap != null)
            {
                CTableColumnMap tableColumnMap = tableMap.GetColumnMapFromColumnName(this.Fg.Cols[e.Col].Caption);
                if(tableColumnMap == null)
                {
                    e.Cancel = true; // this column is not editable
                }
            }
        }

        public bool UseRedrawRowWithTableMap
        {
            get
            {
                return UseRedrawRowWithTableMap_;
            }
            set
            {
                UseRedrawRowWithTableMap_ = value;
            }
        }

        public bool AutoSizeRows
        {
            get
            {
                return AutoSizeRows_;
            }
            set
            {
                AutoSizeRows_ = value;
            }
        }
        private bool AutoSizeRows_ = false;

        public bool AdjustColumns
        {
            get
            {
                return AdjustColumns_;
            }
            set
            {
                AdjustColumns_ = value;
            }
        }
        private bool AdjustColumns_ = true;
	}
}
