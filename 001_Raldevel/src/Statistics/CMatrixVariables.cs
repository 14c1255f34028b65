/*
 * Keeps two ordered lists of variables, one labelling matrix rows and one labelling columns, and
 * maps a variable to its position by list lookup. The setters store a fresh ArrayList copy, while
 * the getters return the stored lists themselves. Insert and remove calls do nothing while the
 * matching list is null.
 */
using System;
using System.Collections;
using BaseClasses;


namespace Statistics
{
	public class CMatrixVariables:IReadable
	{
		private ArrayList RowsVariables_;
		private ArrayList ColumnsVariables_;

		#region Construccion
		public CMatrixVariables() { }
		#endregion Construccion

		#region Propiedades
		public ICollection RowsVariables
		{			
			get { return RowsVariables_; }
			// new ArrayList(null) throws ArgumentNullException, so a list cannot be set back to
			// null through these setters.
			set { RowsVariables_=new ArrayList(value); }
		}

		public ICollection ColumnsVariables
		{			
			get { return ColumnsVariables_; }
			set { ColumnsVariables_=new ArrayList(value); }
		}
		public ICollection Variables
		{			
			// The chained assignment passes the same source to both setters, giving two
			// independent copies with equal content.
			set { RowsVariables = ColumnsVariables = value; }
		}

		public IList RowsVariablesList
		{			
			get { return RowsVariables_; }
			set { RowsVariables=value; }
		}

		public IList ColumnsVariablesList
		{			
			get { return ColumnsVariables_; }
			set { ColumnsVariables=value; }
		}

		#endregion Propiedades

		#region Métodos públicos
		public int GetRowIndex(object variable)
		{
			// IndexOf compares with Equals and returns -1 when the variable is absent; with no
			// rows list set, this throws NullReferenceException.
			int index=RowsVariables_.IndexOf(variable);

			return index;
		}

		public int GetColumnIndex(object variable)
		{
			int index=ColumnsVariables_.IndexOf(variable);
			return index;
		}

		public int GetVectorRowColumnIndex(object variable, bool isHorizontal)
		{
			int index;
			
			if(isHorizontal)
				index=GetColumnIndex(variable);
			else
				index=GetRowIndex(variable);

			return index;
		}

		public void InsertRow(int index, object variable)
		{
			if(RowsVariables_!=null)
				RowsVariables_.Insert(index, variable);
		}
		public void InsertColumn(int index, object variable)
		{
			if(ColumnsVariables_!=null)
				ColumnsVariables_.Insert(index, variable);
		}
		/// <summary>
		/// Keeps both lists aligned. For example, rows and columns [a,b] with InsertRowColumn(1,c)
		/// both become [a,c,b].
		/// </summary>
		public void InsertRowColumn(int index, object variable)
		{
			InsertRow(index, variable);
			InsertColumn(index, variable);
		}

		public void InsertRow(object variable)
		{
			if(RowsVariables_!=null)
				RowsVariables_.Add(variable);
		}
		public void InsertColumn(object variable)
		{
			if(ColumnsVariables_!=null)
				ColumnsVariables_.Add(variable);
		}

		public void RemoveRow(int index)
		{
			if(RowsVariables_!=null)
				RowsVariables_.RemoveAt(index);
		}
		public void RemoveColumn(int index)
		{
			if(ColumnsVariables_!=null)
				ColumnsVariables_.RemoveAt(index);
		}
		public void RemoveRowColumn(int index)
		{
			RemoveRow(index);
			RemoveColumn(index);
		}
		#endregion Métodos públicos

		#region Miembros de BaseClasses.IReadable

		public void Read(object obj)
		{
			CMatrixVariables matrixVariables=(CMatrixVariables)obj;
			// A null list in the source leaves the current one unchanged; an argument that is not
			// a CMatrixVariables throws InvalidCastException.
			if(matrixVariables.ColumnsVariables!=null)
				ColumnsVariables=new ArrayList(matrixVariables.ColumnsVariables);

			if(matrixVariables.RowsVariables!=null)
				RowsVariables=new ArrayList(matrixVariables.RowsVariables);
		}
		#endregion
	}
}
