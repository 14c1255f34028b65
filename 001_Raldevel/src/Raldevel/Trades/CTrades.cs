/*
 * Keeps a CollectionBase list restricted to CTrade objects. Inserts, replacements and removals all
 * pass through OnValidate, which throws for anything else. The class also offers filtered
 * sub-collections for forward and option trades. Through ICollectionExtended, generic editing code
 * can ask whether items may be added or removed, list the creatable trade kinds and create a trade
 * of a chosen kind.
 */
using System;
using System.Collections;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using Raldevel;
using BaseClasses;
using Settings;


namespace Raldevel.Trades
{
	public class CTrades : CollectionBase, BaseClasses.ICollectionExtended
	{
		protected class enmObjectTypes
		{
			public const string Forward = "Forward Trade";
			public const string Option = "Option Trade";
		}

		public CTrades() {}

		/// <summary>
		/// Items go through List.Add, so the type check applies here too, and a single non-CTrade
		/// element aborts construction.
		/// </summary>
		public CTrades(ICollection trades)
		{
			foreach(object o in trades) List.Add(o);
		}
		
		protected override void OnInsert(int index, Object value)
		{
			OnValidate(value);
		}
		/// <summary>
		/// Removal is validated as well, so removing a non-CTrade object throws ArgumentException.
		/// </summary>
		protected override void OnRemove(int index, Object value)
		{
			OnValidate(value);
		}
		protected override void OnSet(int Index, Object oldValue,
			Object newValue)
		{
			OnValidate(newValue);
		}
		protected override void OnValidate(Object value)
		{
			if (!(value is CTrade)) 
				throw new ArgumentException(
					"The CTrades collection can hold only CTrade objects.");
		}

		public void Add(CTrade trade)
		{
			List.Add(trade);
		}

		public void AddRange(ICollection trades)
		{
			foreach (object o in trades)
				List.Add(o);
		}

		public void Remove(CTrade trade)
		{
			List.Remove(trade);
		}

		public void Remove(ICollection trades)
		{
			foreach(object o in trades) List.Remove(o);
		}

		public CTrades TradesForward
		{
			get
			{
				// Builds a new collection on each read that holds the same CTrade references;
				// adding to or removing from the result leaves this list alone, but edits to the
				// trades themselves are shared.
				CTrades ListTrade = new CTrades();
				foreach (CTrade Trade in this)
					if (Trade is CTradeForward) ListTrade.Add(Trade);
				return ListTrade;
			}
		}

		public CTrades TradesOption
		{
			get
			{
				CTrades ListTrade = new CTrades();
				foreach (CTrade Trade in this)
					if (Trade is CTradeOption) ListTrade.Add(Trade);
				return ListTrade;
			}
		}

		#region QUERYING WITH COMPLEX FILTERS

		public CTrades Query(CQueryTrade queryTrade)
		{
			return null;
		}
		#endregion


		// event handling

		public event EventHandler TradesChanged;
		protected virtual void OnTradesChanged()
		{
			if (TradesChanged != null) TradesChanged(this, new EventArgs());
		}

		public virtual bool CanAdd(object obj)
		{
			bool canAdd = obj is CTrade;
			return canAdd;
		}
		public bool CanRemove(object obj)
		{
			return true;
		}
		public ICollection ObjectTypes
		{
			get
			{
				return new object[]
						   {
							   enmObjectTypes.Forward,
							   enmObjectTypes.Option
						   };
			}
		}
		public virtual object CreateObject(object objectType)
		{
			object newObject = null;
			// The comparison is by reference, which matches the constants handed out by
			// ObjectTypes; a string with equal text built at run time, or any unknown kind, leaves
			// the result null.
			if (objectType == (object)enmObjectTypes.Forward)
			{
				newObject = CTradesFactory.Instance.CreateFixedForward();
			}
			else if (objectType == (object)enmObjectTypes.Option)
			{
				newObject = CTradesFactory.Instance.CreateOption();
			}
			return newObject;
		}
	}
}
