/*
 * Builds SELECT and DELETE SQL text for one table. It starts from either a full query without a
 * WHERE clause or a table name, derives the other when only one is set, and caches the derived
 * value. Subclasses supply the condition through Where, which is appended after " WHERE " when
 * non-empty; the base condition is empty. Each SQL string is wrapped in a one-element OleDbCommand
 * array.
 */
namespace DbCollection
{
	using System;
	using System.Data.OleDb;
	
	using Raldevel;

	/// <summary>
	/// Summary description for CQuery.
	/// </summary>
	public class CQuery : CQueryBase
	{
		// ------ Private fields ------
		private string SqlQueryWithoutWhere_ = "";
		private string TableName_ = "";

		// ------ Constructors ------
		public CQuery() {}

		// ------ Protected properties ------
		protected virtual string Where
		{
			get { return "";}
		}
		// ------ Public properties ------
		public virtual string SqlQueryWithoutWhere
		{
			get
			{
				// Built lazily from the table name and then stored, so a later TableName change
				// has no effect here until this property is set back to empty.
				if (SqlQueryWithoutWhere_ == null || SqlQueryWithoutWhere_.Length == 0)
				{
					if ( TableName_ == null || TableName_.Length == 0) return "";
					SqlQueryWithoutWhere_ = "SELECT * FROM " + TableName_;
				}
				return SqlQueryWithoutWhere_;
			}
			set
			{
				SqlQueryWithoutWhere_ = value;
			}
		}
		public string TableName
		{
			get
			{
				if (TableName_ == null || TableName_.Length == 0)
				{
					if (SqlQueryWithoutWhere_ == null || SqlQueryWithoutWhere_.Length == 0)
					{
						return "";
					}
					// Takes the last space-separated word of the query as the table name and
					// caches it, e.g. "SELECT * FROM Trades " becomes "Trades".
					string workingStr = SqlQueryWithoutWhere_.TrimEnd();
					workingStr = workingStr.Substring(workingStr.LastIndexOf(" "));
					TableName_ = workingStr.Trim();
				}
				return TableName_;
			}
			set
			{
				TableName_ = value;
			}
		}
		public string SqlQuerySelect
		{
			get
			{
				string sql = SqlQueryWithoutWhere;
				if (Where.Length > 0)
				{
					sql += " WHERE " + Where;
				}
				return sql;
			}
		}
		public string SqlQueryDelete
		{
			get
			{
				string sql = "DELETE * FROM " + TableName;
				if (Where.Length > 0)
				{
					sql += " WHERE " + Where;
				}
				return sql;
			}
		}
		
		public override OleDbCommand[] CommandsSelect
		{
			get { return new OleDbCommand[] { new OleDbCommand(this.SqlQuerySelect) } ; }
		}
		
		public override OleDbCommand[] CommandsDelete
		{
			get { return new OleDbCommand[] { new OleDbCommand(this.SqlQueryDelete) } ; }
		}

		public override bool Equals(object obj)
		{
			if (obj == null) 
			{
				return false;
			}
			else if (!(obj is CQuery))
			{
				return false;
			}
			return (this.SqlQuerySelect.Equals(((CQuery)obj).SqlQuerySelect));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public override string ToString()
		{
			return Where;
		}
	}
}
