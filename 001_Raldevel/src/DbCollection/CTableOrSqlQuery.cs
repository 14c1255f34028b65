/*
 * Wraps a string that is either a bare table name or an SQL query, telling them apart by whether
 * it contains a space. It formats the string for a collection's table property.
 */
namespace DbCollection
{
    public class CTableOrSqlQuery
    {
        private string TableOrSqlQuery_;
        public CTableOrSqlQuery(string tableOrSqlQuery)
        {
            TableOrSqlQuery_ = tableOrSqlQuery;
        }

        public string TableOrSqlQuery { get { return TableOrSqlQuery_; } }
        public bool IsTable
        {
            get
            {
                // Any space makes it a query: "Orders" is a table, while "select * from Orders" is
                // a query.
                string[] subs = TableOrSqlQuery.Split(new char[] { ' ' }, 2);
                return subs.Length == 1;
            }
        }
        public bool IsSqlQuery { get { return !IsTable; } }

        public string StringForDbCollectionTableProperty
        {
            get
            {
                string res;
                // A query is wrapped as an aliased subquery, for example "(select * from T)
                // Query".
                if (IsTable)
                    res = TableOrSqlQuery;
                else
                    res = "(" + TableOrSqlQuery + ") Query";
                return res;
            }
        }
    }
}
