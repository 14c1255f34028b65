using System;
using System.Collections;
using C1.Win.C1FlexGrid;
using BaseClasses;

namespace DraroVel.Table
{
	public class CTableMap
	{
        private Type Type_;

		/// <summary>
		/// Falls back to typeof(Object) as the map's Type when none is given.
		/// </summary>
		public CTableMap() : this( typeof(Object) )
		{
		}

        /// <summary>
        /// Holds CTableColumnMap entries in insertion order, which is the order WriteRow and
        /// ReadRow visit them; duplicates are not rejected.
        /// </summary>
        private ArrayList TableColumnsMaps_ = new ArrayList();

		public CTableMap( Type type , bool autoSetup )
		{
			this.Type_ = type;
		}

        public CTableMap( Type type ) : this( type , false )
        {
        }

		/// <summary>
		/// The map's Type becomes the runtime type of pi itself, and that same Type is handed to
		/// every column map built here.
		/// </summary>
		public CTableMap( IPropertiesInfo pi ) : this( pi.GetType() , false )
		{
			ArrayList propertiesToHide = new ArrayList();
			// A null PropertiesToEdit leaves this list empty, so no column gets true as its fourth
			// argument.
			if ( pi.PropertiesToEdit != null ) propertiesToHide.AddRange( pi.PropertiesToEdit );

			foreach ( String propertyName in pi.PropertiesToShow )
			{
				String propertyDisplayName = pi.GetPropertyNameDisplay( propertyName );
				// True for each shown property whose name also appears in PropertiesToEdit.
				bool hide = propertiesToHide.Contains( propertyName );

				this.Add( new CTableColumnMap( propertyName , propertyDisplayName , Type , hide ) );
			}
		}

		public virtual ICollection TableColumnsMap
		{
			get
			{
				return this.TableColumnsMaps_;
			}
		}

		public Type Type 
		{
			get
			{
				return Type_ ;
			}
		}

		public void Add( CTableColumnMap tableColumnMap )
		{
			this.TableColumnsMaps_.Add( tableColumnMap );
		}

        /// <summary>
        /// Column maps added this way always get false as their fourth argument.
        /// </summary>
        public void Add(String propertyName, String columnName)
        {
            this.Add( new CTableColumnMap( propertyName , columnName , Type , false ) );
        }

        public void Add(String propertyColumnName)
        {
            this.Add( propertyColumnName , propertyColumnName );
        }

        public void Clear()
        {
            this.TableColumnsMaps_.Clear();
        }

        /// <summary>
        /// Linear search by property name; with duplicates the first added entry wins, and null is
        /// returned when nothing matches.
        /// </summary>
        public CTableColumnMap GetColumnMap(String propertyName)
        {
			CTableColumnMap columnMapFound = null;

			foreach( CTableColumnMap columnMap in this.TableColumnsMaps_ )
			{
				if ( columnMap.PropertyName == propertyName )
				{
					columnMapFound = columnMap;
					break;
				}
			}

			return columnMapFound;
		}

        /// <summary>
        /// Same first-match search as GetColumnMap, but keyed on the grid column name.
        /// </summary>
        public CTableColumnMap GetColumnMapFromColumnName(String columnName)
        {
			CTableColumnMap columnMapFound = null;

			foreach( CTableColumnMap columnMap in this.TableColumnsMaps_ )
			{
				if ( columnMap.ColumnName == columnName )
				{
					columnMapFound = columnMap;
					break;
				}
			}

			return columnMapFound;
		}

		/// <summary>
		/// Delegates to each column map in turn, so the row is filled in insertion order.
		/// </summary>
		public virtual void WriteRow( Row row , Object obj )
		{
			foreach( CTableColumnMap columnMap in this.TableColumnsMap )
			{
				columnMap.WriteRow( row , obj );
			}
		}

		public virtual void ReadRow( Row row , Object obj )
		{
			foreach( CTableColumnMap columnMap in this.TableColumnsMap )
			{
				columnMap.ReadRow( row , obj );
			}
		}

		/// <summary>
		/// Reads only through the first column map with this column name; an unknown name reads
		/// nothing and raises no error.
		/// </summary>
		public virtual void ReadRow( Row row , Object obj , String columnName )
		{
            foreach (CTableColumnMap columnMap in this.TableColumnsMap )
			{
				if ( columnMap.ColumnName == columnName )
				{
					columnMap.ReadRow( row , obj );
					break ;
				}
			}
		}
	}
}
