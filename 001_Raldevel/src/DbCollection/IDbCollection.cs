using System;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;

using Log;

namespace DbCollection
{
	public interface IDbCollection : IHasLog
	{
		//Get values from the collection by their keys
		object Get(object Key, CLogItemDbCollection item);
		/// <summary>
		/// Lookups return a key-to-object dictionary; the log item receives the details of each
		/// operation.
		/// </summary>
		IDictionary Get(CQuery query, CLogItemDbCollection item);
		IDictionary Get(ICollection Keys, CLogItemDbCollection item);
		IDictionary GetAll(CLogItemDbCollection item);
		/// <summary>
		/// Top limits how many values are returned.
		/// </summary>
		IDictionary Get(int Top, CLogItemDbCollection item);

		//Add new value to the collection. When no key is specified 
		//presumably Object implements IHasKey interface
		object Add(Object Object, CLogItemDbCollection item);
		/// <summary>
		/// Explicit-key form of Add.
		/// </summary>
		void Add(object Key, Object Object, CLogItemDbCollection item);

		//Replace value with a new one
		void Update(object Key, Object Object, CLogItemDbCollection item);

		//Add or update value
		void Set(object Key, Object Object, CLogItemDbCollection item);
		
		//Get or set a value by it's key
		object this[Object Key]{set; get;}

		//Remove a value defined by it's key
		int Delete(object Key, CLogItemDbCollection item);
		/// <summary>
		/// Returns the number of values removed.
		/// </summary>
		int Delete(ICollection Keys, CLogItemDbCollection item);

		//Returns a number of values stored
		int Count { get; }

		/// <summary>
		/// Switches logging to the collection's log on or off.
		/// </summary>
		bool LogEnabled { get; set; }
	}
}
