/*
 * Combines several table maps into one, so a grid row can show a composite object made of several
 * parts. The columns are each map's columns concatenated in order. When writing, the part at
 * position i of a CComplexObject is written by map i, and reading a row back does nothing.
 */
using System;
using System.Collections;
using C1.Win.C1FlexGrid;

namespace DraroVel.Table
{
	public class CTableMapComplex : CTableMap
	{
		public CTableMapComplex(params CTableMap []tableMaps) : base(typeof(Object))
		{  
			AddTableMaps(tableMaps); 
		}

		public CTableMapComplex(ICollection tableMaps) : base(typeof(Object))
		{  
			AddTableMaps(tableMaps); 
		}

		#region Members From CTableMap

		public override ICollection TableColumnsMap
		{
			get 
			{
				ArrayList	columnsMap	= new ArrayList();

				foreach (CTableMap tableMap in TableMaps)
					columnsMap.AddRange(tableMap.TableColumnsMap);

				return columnsMap;
			}
		}

		public override void WriteRow(Row row, Object obj)
		{
			// obj must be a CComplexObject, or the cast throws. Parts without a map are skipped:
			// three parts and two maps write only the first two.
			CComplexObject	complexObject	=	(CComplexObject) obj;
			ArrayList		objects			=	new ArrayList(complexObject.Objects);

			for (int i = 0; i < objects.Count; i++)
			{
				object		o		= objects[i];			
				CTableMap	tableMap	= GetTableMapForObject(i);

				if (tableMap != null)
					tableMap.WriteRow(row, o);
			}
		}

		public override void ReadRow(Row row, Object obj)
		{}
		
		public override void ReadRow(Row row, Object obj, string columnName)
		{}

		#endregion

		#region Public Interface

		public IList TableMaps
		{
			get {return TableMaps_;}
		}

		public void AddTableMap(CTableMap tableMap)
		{
			TableMaps_.Add(tableMap);
		}

		public void AddTableMaps(params CTableMap []tableMaps)
		{
			// The cast makes the call resolve to the ICollection overload. Without it the call
			// would pick this params overload again and recurse without end.
			AddTableMaps((ICollection) tableMaps);
		}


		public void AddTableMaps(ICollection tableMaps)
		{
			foreach (CTableMap tableMap in tableMaps)
			{
				AddTableMap(tableMap);
			}
		}
		#endregion

		#region Private Members

		private CTableMap GetTableMapForObject(int indexInComplexObject)
		{
			CTableMap	tableMap	=	null;

			// An index past the end of TableMaps returns null instead of throwing.
			if (TableMaps.Count > indexInComplexObject)
				tableMap	=	(CTableMap) TableMaps[indexInComplexObject];
			
			return tableMap;		
		}
		#endregion

		#region Private Fields

		ArrayList	TableMaps_			=	new ArrayList();
		#endregion
	}
}
