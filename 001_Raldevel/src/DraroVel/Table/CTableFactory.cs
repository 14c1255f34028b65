/*
 * Builds CTableCollection grids that bind C1FlexGrid columns to object properties, along with the
 * CTableMap column layouts behind them. A map comes either from an instance's own PropertiesInfo
 * (when it implements IPropertiesInfo) or from reflection over a type through CMemberInfoMethods.
 * Most CreateTable overloads turn their argument into a map and end in CreateTable(fg, CTableMap);
 * the multi-map overloads instead build CTableCollection directly from several maps. The remaining
 * helpers adjust a built table afterwards: they swap a grid into a form's controls, hide or
 * reorder columns, and build the DataMap dictionaries that give columns fixed value lists.
 */
namespace DraroVel.Table
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using C1.Win.C1FlexGrid;
    using BaseClasses;

    public class CTableFactory
	{
        /// <summary>
        /// Created on first read of Instance; the protected constructor leaves room for subclasses,
        /// such as CTableFactoryPl, which keeps its own separate instance.
        /// </summary>
        private static CTableFactory Instance_;
		
        protected CTableFactory()
		{
		}

        public static CTableFactory Instance
		{
			get 
			{
                if (Instance_ == null)
                    Instance_ = new CTableFactory();
                return Instance_;
			}
		}

        public CTableCollection CreateTable(C1FlexGrid fg, ICollection collection)
        {
            // The column layout is taken from the type of the first element only; an empty
            // collection yields null, which CreateTableMap(object) rejects with
            // ArgumentNullException.
            object objForType = GetCollectionObject(collection);

            CTableCollection tableCol = CreateTable(fg, objForType);
            tableCol.Collection = collection;

            return tableCol;
        }
		
        public CTableCollection CreateTable(C1FlexGrid fg, CTableMap tableMap)
		{
            // A null grid is replaced by a fresh C1FlexGrid that is not placed on any form; the
            // caller has to attach it, for example through AttachFlexGrid.
            if (fg == null)
                fg = new C1FlexGrid();
			CTableCollection tableCol = new CTableCollection(fg,tableMap);
			return tableCol;
		}
		
		public CTableCollection CreateTable(C1FlexGrid fg, object obj)
		{
			return CreateTable(fg,CreateTableMap(obj));
		}
		
		public CTableCollection CreateTableMultipleTablesMaps(C1FlexGrid fg, ICollection objectsToSupport)
		{
			// Builds one map per object, in enumeration order; fg reaches CTableCollection as
			// given, with no substitution of a new grid.
			ArrayList tableMaps = new ArrayList();
			CTableMap tableMap;
            foreach (object o in objectsToSupport)
			{
                tableMap = CreateTableMap(o);
				tableMaps.Add(tableMap);
			}
			CTableCollection tableCol = new CTableCollection(fg,(CTableMap[]) tableMaps.ToArray(typeof(CTableMap)));
			return tableCol;
		}

		public CTableCollection CreateTable(C1FlexGrid fg, Settings.CPropertyInfoCollection[] propertiesInfoArray)
		{
            if (fg == null)
                fg = new C1FlexGrid();
			// The Hashtable pairs each map with its property info so DataMaps can be attached once
			// the table exists; the maps therefore reach CTableCollection in Hashtable key order,
			// not in input order.
			Hashtable tableMapsDictionary = new Hashtable();
			foreach (Settings.CPropertyInfoCollection info in propertiesInfoArray)
			{
				CTableMap tableMap = CreateTableMap(info);
				tableMapsDictionary.Add(tableMap, info);
			}
			ArrayList tableMaps = new ArrayList(tableMapsDictionary.Keys);
            
            CTableCollection tableCol = new CTableCollection(fg, (CTableMap[])tableMaps.ToArray(typeof(CTableMap)));
			foreach (DictionaryEntry pair in tableMapsDictionary)
			{
				CTableMap tableMap = (CTableMap)pair.Key;
				Settings.CPropertyInfoCollection propertiesInfo = (Settings.CPropertyInfoCollection) pair.Value;
				foreach(CTableColumnMap column in tableMap.TableColumnsMap)
				{
					string columnName = column.ColumnName;
					Settings.CPropertyInfo propInfo = propertiesInfo.GetPropertyInfo(column.PropertyName);
					if (propInfo != null)
					{
						// The DataMap gives the column a fixed value list, with each value acting
						// as both key and display text through CreateDictionary.
						ICollection posValues = propInfo.PossibleValues.Collection;
						if (posValues != null && posValues.Count > 0)
						{
							// crear el datamap solo si hay elementos en possiblevalues del propInfo
							IDictionary dataMap = CreateDictionary(posValues);
                            fg.Cols[column.ColumnName].DataMap = dataMap;
						}
					}
				}
			}
			return tableCol;
		}
		
		public CTableCollection CreateTable(C1FlexGrid fg, Settings.CPropertyInfoCollection propertiesInfo)
		{
			return CreateTable(fg,new Settings.CPropertyInfoCollection[1] {propertiesInfo});
		}

		public CTableCollection CreateTable(C1FlexGrid fg, Type type)
		{
			return CreateTable(fg,CreateTableMap(type));
		}

        public CTableMap CreateTableMap(ICollection collection)
        {
            object objForType = GetCollectionObject(collection);
            return CreateTableMap(objForType);
        }

		public CTableMap CreateTableMap(object obj)
		{
            if (obj == null)
                throw new ArgumentNullException("obj", "Cannot create a TableMap based on a null reference");
            CTableMap tableMap;
			Type type = obj.GetType ();
			// An instance's own property info takes precedence over reflection, so objects can
			// choose which columns they expose.
			if (obj is Settings.IPropertiesInfo)
                tableMap = CreateTableMap(type, ((Settings.IPropertiesInfo) obj).PropertiesInfo );
			else
                tableMap = CreateTableMap(type);
            return tableMap;
		}
		
		public CTableMap CreateTableMap(Settings.CPropertyInfoCollection propertiesInfo)
		{
            Type type = propertiesInfo.ClassType;
			return CreateTableMap(type,propertiesInfo);
		}

		public CTableMap CreateTableMap(Type type, Settings.CPropertyInfoCollection properties)
		{
			// Adds one column per property info, in the order of properties.Collection, carrying
			// that property's name, display name, format, type and editability.
			CTableMap tableMap = new CTableMap(type);
            
            foreach (Settings.CPropertyInfo info in properties.Collection)
            {
                CTableColumnMap tableColumMap = new CTableColumnMap(info.Name, info.NameToShow, info.FormatString, type, info.Type, info.AllowEditing, true);
                tableMap.Add(tableColumMap);
            }
			return tableMap;
		}

		public CTableMap CreateTableMap(Type type)
		{
			Settings.CPropertyInfoCollection info = new Settings.CMemberInfoMethods().CreatePropertiesInfo(type);
			CTableMap tableMap = CreateTableMap(type,info);
			return tableMap;
		}

        public CTableMap CreateTableMapValue(string columnName, Type type)
        {
            // Builds a single-column map with no class type; CTableFactoryPl uses it for the
            // Status column of its unit-of-work table.
            CTableMap tableMap = new CTableMap();
            tableMap.Add(new CTableColumnMap(type, columnName));
            return tableMap;
        }


        public C1FlexGrid AttachFlexGrid(System.Windows.Forms.Control.ControlCollection controls, C1FlexGrid oldFlexGrid, C1FlexGrid newFlexGrid)
        {
            // The new grid takes over the old grid's anchor, dock, location, name, size and tab
            // index; when there is no old grid it gets defaults instead, namely anchoring on all
            // four sides, position 8,8, size 428x344 and the name "fg".
            controls.Remove(oldFlexGrid);

            // necesitamos mantener las propiedades del Flexgrid
            newFlexGrid.Anchor = oldFlexGrid != null ? oldFlexGrid.Anchor : System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            newFlexGrid.Dock = oldFlexGrid != null ? oldFlexGrid.Dock : (System.Windows.Forms.DockStyle.None);
            newFlexGrid.Location = oldFlexGrid != null ? oldFlexGrid.Location : new System.Drawing.Point(8, 8);
            newFlexGrid.Name = oldFlexGrid != null ? oldFlexGrid.Name : "fg";
            newFlexGrid.Size = oldFlexGrid != null ? oldFlexGrid.Size : new System.Drawing.Size(428, 344);
            newFlexGrid.TabIndex = oldFlexGrid != null ? oldFlexGrid.TabIndex : 0;

            controls.Add(newFlexGrid);

            return newFlexGrid;
        }
        public C1FlexGrid AttachFlexGrid(System.Windows.Forms.Form form, C1FlexGrid oldFlexGrid, C1FlexGrid newFlexGrid)
        {
            return AttachFlexGrid(form.Controls, oldFlexGrid, newFlexGrid);
        }
        /// <summary>
        /// Only hides columns: a column whose property is missing from the list is hidden, but
        /// columns that are already hidden are never shown again. Names are matched with string
        /// equality through IList.Contains, and map columns absent from the grid are skipped.
        /// </summary>
        public void SetTableColumnsVisibility(CTableCollection table, string[] propertiesToShow)
        {
            IList propertiesToShowIList = propertiesToShow;
            ICollection TableMaps = table.GetTableMaps();
            string colName;
            foreach (CTableMap tableMap in TableMaps)
            {
                foreach (CTableColumnMap columnMap in tableMap.TableColumnsMap)
                {
                    if (!propertiesToShowIList.Contains(columnMap.PropertyName))
                    {
                        colName = columnMap.ColumnName;
                        if (table.Fg.Cols.Contains(colName))
                            table.Fg.Cols[colName].Visible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Moves the listed columns to the front in list order. For example, with grid columns
        /// A,B,C and properties {"B","A"}, B moves to 0 (B,A,C) and A then moves to 1 (B,A,C). Only
        /// TableMapDefault is consulted, and a property missing from the map or grid does not
        /// advance the position.
        /// </summary>
        public void SetTableColumnsOrder(CTableCollection table, string[] properties)
        {
            CTableMap map = table.TableMapDefault;
            C1FlexGrid fg = table.Fg;
            int posFirstVisiblePropertyFromList = 0;
            foreach (string prop in properties)
            {
                try
                {
                    CTableColumnMap columnMap = map.GetColumnMap(prop);
                    if (columnMap != null && fg.Cols.Contains(columnMap.ColumnName))
                    {
                        int oldIndex = fg.Cols[columnMap.ColumnName].Index;
                        fg.Cols.Move(oldIndex, posFirstVisiblePropertyFromList);
                        posFirstVisiblePropertyFromList++;
                    }
                }
                catch (Exception ex)
                {
                    // The error is reported through CGui and the loop goes on with the next
                    // property.
                    CGui.Exception(ex);
                }
            }

        }
        
        /// <summary>
        /// Returns the first element, or null for an empty collection.
        /// </summary>
        private object GetCollectionObject(ICollection collection)
        {
            object objForType = null;
            IEnumerator ie = collection.GetEnumerator();
            if (ie.MoveNext())
                objForType = ie.Current;
            return objForType;
        }
        /// <summary>
        /// Maps each element to itself; ListDictionary.Add throws on a duplicate element and on a
        /// null one.
        /// </summary>
        public IDictionary CreateDictionary(ICollection collection)
        {
            ListDictionary d = new ListDictionary();
            foreach (object obj in collection)
                d.Add(obj, obj);
            return d;
        }
        
	}
}
