namespace DbCollection
{
	using System;
	using System.Collections;
	using System.Data.OleDb;
	
	using Raldevel;

	using DbObjects;



	/// <summary>
	/// Summary description for CQueryBase.
	/// </summary>
	public abstract class CQueryBase
	{
		// ------ Constructors ------
		public CQueryBase() {}

		// ------ Public properties ------
		public virtual OleDbCommand[] CommandsSelect
		{
			// Null means no commands; subclasses supply them.
			get { return null; }
		}
		
		public virtual OleDbCommand[] CommandsDelete
		{
			get { return null; }
		}

		// ------ Public methods ------
		
		/// <summary>
		/// Tells whether a certain object fits the query params. Subclasses must overload this method.
		/// </summary>
		/// <param name="objectOrKey"></param>
		/// <returns></returns>
		public virtual bool Contains(object objectOrKey) { return false; }

		/// <summary>
		/// Returns a new collection including only those objects that fit the query params.
		/// </summary>
		/// <param name="objectsOrKeys"></param>
		/// <returns></returns>
		public System.Collections.ICollection Filter(ICollection objectsOrKeys)
		{
			ArrayList newCol = new ArrayList();
			foreach (object ObjectOrKey in objectsOrKeys)
			{
				if (this.Contains(ObjectOrKey))
				{
					newCol.Add(ObjectOrKey);
				}
			}
			return newCol;
		}

		/// <summary>
		/// Returns a new dictionary including only entries that fit the query params.
		/// </summary>
		/// <param name="dic"></param>
		/// <returns></returns>
		public IDictionary Filter(IDictionary dic)
		{
			Hashtable dicNew = new Hashtable();
			foreach (DictionaryEntry Entry in dic)
			{
				// Entries are tested on their value, not their key, and keys are kept as they are.
				if (Contains(Entry.Value)) dicNew.Add(Entry.Key, Entry.Value);
			}
			return dicNew;
		}
	}
}
