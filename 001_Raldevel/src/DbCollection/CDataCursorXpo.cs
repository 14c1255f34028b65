using System;
using System.Collections;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace DbCollection
{
    /// <summary>
    /// Cursor over the objects of one XPO type in the default session of the XPO database. The
    /// query is read as CDataCollectionXpo.GetList reads it: null (all objects), a CriteriaOperator,
    /// or a CQuery whose Contains is applied to each object the criteria load.
    /// </summary>
    public class CDataCursorXpo : CDataCursor
    {
        #region Private fields

        private Type ObjectType_;
        private object Query_;
        private IEnumerator Objects_;

        #endregion

        public CDataCursorXpo(Type objectType, object query)
        {
            // Checked here as GetList checks it, so a wrong query fails where the cursor is made.
            if (query != null && !(query is CQuery) && !(query is CriteriaOperator))
                throw new ArgumentException("GetCursor: invalid query type.");
            ObjectType_ = objectType;
            Query_ = query;
        }

        #region Properties

        public Type ObjectType
        {
            get { return ObjectType_; }
        }

        public object Query
        {
            get { return Query_; }
        }

        /// <summary>
        /// The objects are loaded at the first MoveNext, not when the cursor is made.
        /// </summary>
        private IEnumerator Objects
        {
            get
            {
                if (Objects_ == null)
                    Objects_ = Load().GetEnumerator();
                return Objects_;
            }
        }

        #endregion

        #region CDataCursor Members

        public override object Current
        {
            get { return Objects.Current; }
        }

        public override bool MoveNext()
        {
            return Objects.MoveNext();
        }

        /// <summary>
        /// Goes back before the first object; the next MoveNext reads the database again.
        /// </summary>
        public override void Reset()
        {
            Objects_ = null;
        }

        #endregion

        #region Methods

        private IEnumerable Load()
        {
            Session session = CDatabaseXpo.Instance.DefaultSession;
            CQuery query = Query_ as CQuery;
            if (query == null)
                return new XPCollection(session, ObjectType_, (CriteriaOperator)Query_);

            CriteriaOperator criteria = CQueryFactory.Instance.GetCriteriaOperator(query);
            XPCollection xpc = new XPCollection(session, ObjectType_, criteria);
            ArrayList list = new ArrayList(xpc.Count);
            foreach (object obj in xpc)
                if (query.Contains(obj)) list.Add(obj);
            return list;
        }

        #endregion
    }
}
