/*
 * Extends the query with a list of criteria that are combined with AND. They feed both the SQL
 * WHERE text and the in-memory Contains test that the base Filter methods call for each item.
 */
namespace DbCollection
{
	using System.Collections;
	using System.Data.OleDb;
	
	using Raldevel;
	using Raldevel.Trades;
	using Raldevel.MarketData;

	using DbObjects;



	/// <summary>
	/// Summary description for CQueryCriteria.
	/// </summary>
	public class CQueryCriteria : CQuery
	{
		// ------ Private fields ------
		private ArrayList CriteriaCollection_ = new ArrayList();
        
		// ------ Constructors ------
		public CQueryCriteria() {}

		// ------ Protected properties ------
		protected override string Where
		{
			get 
			{ 
              // Joins each criterion's SQL through AddSql, so empty parts are skipped: "A=1", "",
              // "B=2" gives "A=1 AND B=2". No criteria gives an empty condition, and then no WHERE
              // is added.
              string where = "";
              foreach (CCriteria Cr in this.CriteriaCollection)
              {
                  where = AddSql(where, Cr.Sql);
              }
              return where;
            }
		}

		// ------ Public properties ------
		public System.Collections.ICollection CriteriaCollection
		{
			get { return CriteriaCollection_; }
		}
		
		// ------ Public methods ------
		
		public void AddCriteria(CCriteria criteria)
		{
			CriteriaCollection_.Add(criteria);
		}
		
		public void RemoveCriteria(CCriteria criteria)
		{
			CriteriaCollection_.Remove(criteria);
		}

		public void AddCriteria(params object[] criteriaObjects)
		{
			// Each argument must be a CCriteria; the foreach cast throws on any other type.
			foreach (CCriteria cr in criteriaObjects)
			{
				this.AddCriteria(cr);
			}
		}

		public void ClearCriteriaCollection()
		{
			CriteriaCollection_.Clear();
		}

		public override bool Contains(object Value)
		{
			// True only when every criterion accepts the value; with no criteria every value
			// matches.
			foreach (CCriteria cr in this.CriteriaCollection)
			{
				if (!cr.IncludesObjectProperty(Value))
				{
					return false;
				}
			}
			return true;
		}

		// ------ Protected methods ------
		
		protected string AddSql(string str, string addition)
		{
			if (addition.Length > 0)
			{
				if (str.Length > 0)
				{
					str += " AND ";
				}
				str += addition;
			}
			return str;
		}
	}
}
