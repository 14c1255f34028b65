using System;
using System.Collections;

// The file contains the following classes
// - CCollectionViewXpo
// - CQueryFactory

namespace DbCollection
{
	using DraroVel.Table;
	using DevExpress.Xpo;
	using DevExpress.Data.Filtering;

	///
	///	<summary>
	/// The class handles the management of a CTableCollection and an Xpo List
	/// - Changes the view: add a new object, modify the existing objects, 
	///     remove all the objects or remove selected objects
	/// - Opens a new form with an object to fill in its values
	/// - Lets create a specific form, for example CategoriesForm is used for Categories object
	/// - Lets you to define a specific table area in a form, for example a form Suppliers
	///     contains a table with the products of this supplier
	///	</summary>
	///
	public class CCollectionViewXpo : CCollectionView
	{
		private Session Session_;
		private bool UseSaveInUpdate_ = true;
		
		public CCollectionViewXpo()
		{	}
		
		public CCollectionViewXpo(IList list, CTableCollection table) 
			: base(list, table)
		{	}
		
		public override void Update(object obj)
		{
			// With UseSaveInUpdate off, the edited object stays unsaved after OK.
			if (UseSaveInUpdate)
			{
				CXpoObject xpoObj = obj as CXpoObject;
				
				// CXpoObject saves itself; any other object needs Session to be set, otherwise the
				// edit is not saved and no error is raised.
				if (xpoObj != null)
					xpoObj.Save();
				else if (Session != null)
					Session.Save(obj);
			}
		}
		
		// response for an exception
		// refreshes the view
		protected override void ErrorOccured(Exception e)
		{
			// The error is reported before the view is refreshed. A failure during the refresh is
			// reported through the base method, so it cannot start this method again.
			base.ErrorOccured(e);
			
			try
			{
				SetView();
			}
			catch(Exception exc)
			{
				base.ErrorOccured(exc);
			}
		}
		
		public bool UseSaveInUpdate
		{
			get
			{
				return UseSaveInUpdate_;
			}
			set 
			{ 
				UseSaveInUpdate_ = value;
			}
		}

		public Session Session
		{
			get
			{
				return Session_;
			}
			set 
			{ 
				Session_ = value;
			}
		}
	}

	public class CQueryFactory
	{
		private static CQueryFactory Instance_;
		
		private CQueryFactory()
		{}
		
		public static CQueryFactory Instance
		{
			get
			{
				// The instance is created lazily with no lock, so it is meant to be used from a
				// single thread.
				if (Instance_ == null)
					Instance_ = new CQueryFactory();
				
				return Instance_;
			}
		}

		public CriteriaOperator GetCriteriaOperator(CQuery query)
		{
			CriteriaOperator criteria = null;
			
			// ISupportsXpoCriteria is checked first, so a query that also is a CQueryCriteria
			// builds its own criteria; any other query gives null.
			if (query is ISupportsXpoCriteria)
			{
				criteria = ((ISupportsXpoCriteria)query).GetCriteriaOperator();
			}
			else if (query is CQueryCriteria)
			{
				criteria = ConvertToXpoCriteriaOperator(query);
			}

			return criteria;
		}

		public CriteriaOperator ConvertToXpoCriteriaOperator(CQuery query)
		{
			// This value is never used; only the criteria collection produces a condition.
			string where = query.SqlQuerySelect;
			
			CriteriaOperator criteria = null;
			
			if (query is CQueryCriteria)
			{
				CQueryCriteria queryCriteria = (CQueryCriteria)query;
				ArrayList criteriaList = new ArrayList();
				
				foreach(CCriteria critCurrent in queryCriteria.CriteriaCollection)
				{
					CriteriaOperator criteriaOperator = GetCriteriaOperator(critCurrent);
					
					// Criteria that convert to null are left out, and an empty result gives a null
					// criteria rather than an empty And.
					if (criteriaOperator != null)
						criteriaList.Add(criteriaOperator);
				}

				if (criteriaList.Count > 0)
					criteria = CriteriaOperator.And((CriteriaOperator[])(criteriaList.ToArray(typeof(CriteriaOperator))));
			}
			
			return criteria;
		}

		private CriteriaOperator GetCriteriaOperator(CCriteria criteria)
		{
			CriteriaOperator op = null;
			
			if (criteria is CCriteriaDate)
			{
				CCriteriaDate critDate = (CCriteriaDate)criteria;
				op = GetCriteriaOperator(critDate.PropertyName, critDate.DateFrom, critDate.DateTill);
			}
			else if (criteria is CCriteriaDateCurrent)
			{
				CCriteriaDateCurrent critDate = (CCriteriaDateCurrent)criteria;

				if (critDate.CurrentDateOnly)
				{
					// CurrentDateOnly ignores DateFrom and DateTill and matches values on or after
					// this fixed date.
					DateTime dateCurrent = new DateTime(9999, 1, 1);
					op = new BinaryOperator(critDate.PropertyName, dateCurrent, BinaryOperatorType.GreaterOrEqual);
				}
				else
				{
					op = GetCriteriaOperator(critDate.PropertyName, critDate.DateFrom, critDate.DateTill);
				}
			}
			else if (criteria is CCriteriaIn)
			{
				CCriteriaIn critIn = (CCriteriaIn)criteria;
				
				// An empty value list adds no condition, rather than building an In with no
				// values.
				if (critIn.Values.Count > 0)
					op = new InOperator(critIn.PropertyName, critIn.Values);
			}
			
			return op;
		}

		private CriteriaOperator GetCriteriaOperator(string propertyName, DateTime dateFrom, DateTime dateTill)
		{
			CriteriaOperator op = null;
			
			// MinValue and MaxValue mean "open end". For example, from 1 Jan with Till=MaxValue
			// gives only "prop >= 1 Jan"; both open gives null, which means no filter.
			CriteriaOperator opDateFrom = dateFrom > DateTime.MinValue ? new BinaryOperator(propertyName, dateFrom, BinaryOperatorType.GreaterOrEqual) : null;
			CriteriaOperator opDateTill = dateTill < DateTime.MaxValue ? new BinaryOperator(propertyName, dateTill, BinaryOperatorType.LessOrEqual) : null;

			if (opDateFrom != null && opDateTill != null)
				op = CriteriaOperator.And(opDateFrom, opDateTill);
			else if (opDateFrom != null)
				op = opDateFrom;
			else if (opDateTill != null)
				op = opDateTill;
			
			return op;
		}
	}
}
