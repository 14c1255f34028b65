/*
 * Stores a single date as a child item in the "DateTimes" table, so dates can be kept in an XPO
 * collection. It orders by date through IComparable, offers a helper that pulls plain DateTime
 * values out of a collection of such items, and describes its one property for generic forms and
 * tables.
 */
using System;
using System.Collections;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DbCollection;
using System.Collections.Generic;
using Settings;

namespace DbCollection
{
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	[Persistent("DateTimes")]
	public class CXpoDateTime : CXpoCollectionItem, IComparable, IPropertiesInfo, IFormTitleText
	{
        #region Persistent
        
        [Persistent("DateTime")]
        DateTime DateTime_;

        #endregion

        /// <summary>
        /// A new item without a session starts at today's date; the session constructor does not
        /// set the field, leaving DateTime's default until it is loaded or assigned.
        /// </summary>
        public CXpoDateTime() : this(DateTime.Today) { }

        public CXpoDateTime(DateTime value)
            : base()
        {
            DateTime = value;
        }

		public CXpoDateTime(Session session) : base(session)
		{
		}

        #region Wrapper
        public DateTime DateTime
		{
			get { return DateTime_; }
			set	{ DateTime_ = value; }
		}

        #endregion

        /// <summary>
        /// The foreach casts every element to CXpoDateTime, so any other element type throws
        /// InvalidCastException; the result keeps the input order.
        /// </summary>
        public static ICollection<DateTime> GetDateTimeCollection(ICollection collection)
        {
            List<DateTime> o = new List<DateTime>();
            foreach (CXpoDateTime i in collection)
                o.Add(i.DateTime);

            return o;
        }

        #region IComparable Members

        /// <summary>
        /// Any object that is not a CXpoDateTime, including null, compares as equal (0); otherwise
        /// 1 Jan sorts before 2 Jan.
        /// </summary>
        public int CompareTo(object obj)
        {
            CXpoDateTime i = obj as CXpoDateTime;

            if (i == null)
                return 0;

            return DateTime.CompareTo(i.DateTime);
        }

        #endregion

        #region IPropertiesInfo Members

        public CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                CPropertyInfoCollection o = new CPropertyInfoCollection(typeof(CXpoDateTime));
                
                o.Add("DateTime", "Date", "", "Main", typeof(DateTime), true);

                return o;
            }
        }

        #endregion

        #region IPropertiesInfo Members

        /// <summary>
        /// Same single property as PropertiesInfo but with a dot-and-space padded caption; a new
        /// collection is built on every call.
        /// </summary>
        public static CPropertyInfoCollection TablePropertiesInfo
        {
            get
            {
                CPropertyInfoCollection o = new CPropertyInfoCollection(typeof(CXpoDateTime));

                o.Add("DateTime", ".       Date       .", "", "Main", typeof(DateTime), true);

                return o;
            }
        }

        #endregion

        #region IPropertiesInfo Members

        public string FormTitleText
        {
            get
            {
                return "Date";
            }
        }

        #endregion
    }
}
