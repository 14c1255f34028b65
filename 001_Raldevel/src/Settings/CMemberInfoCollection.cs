/*
 * Keeps CMemberInfo entries for one class type in a ListDictionary keyed by each entry's GetKey(),
 * which preserves insertion order. Add ignores an entry whose key is already present. Positional
 * inserts and name prefixing copy the values, clear the dictionary and re-add them in the wanted
 * order. Clone is a shallow copy that shares the same dictionary with the original.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Settings
{
	/// <summary>
	/// Collection of CMemberInfo objects.
	/// </summary>
	public class CMemberInfoCollection : ICloneable
	{
		//----------------------constructor----------------
		public CMemberInfoCollection(Type classType)
		{
			ClassType = classType;
		}
		//----------------------empty constructor----------------
		public CMemberInfoCollection() {}

		//-----------------------ClassType, Dictionary-------------
		public Type ClassType
		{
			get { return ClassType_; }
			set { ClassType_ = value; }
		}
		public IDictionary Dictionary
		{
			get { return Dictionary_; }
		}
		//----------------Collection----------------
		public ICollection Collection
		{
			get { return Dictionary.Values; }
		}
		//--------------Index-----------------
		public CMemberInfo this[string name]
		{
			get { return Get(name); }
		}
		//-----------------Get--------------------
		public CMemberInfo Get(string name)
		{
			// The name is used directly as the key, so it matches only when it equals an entry's
			// GetKey(); a missing key yields null.
			CMemberInfo info = Dictionary[name] as CMemberInfo;
			return info;
		}
		//-------------Add--------------------------
		public virtual void Add(CMemberInfo memberInfo)
		{
			// The check looks for GetKey(), the same key the entry is stored under, so duplicates
			// are skipped.
			if (!Dictionary.Contains(memberInfo.GetKey())) 
				Dictionary.Add(memberInfo.GetKey(), memberInfo);
		}
		//-----------AddAfter--------------
		public void AddAfter(CMemberInfo addedInfo, CMemberInfo previousInfo)
		{
			// Rebuilds the order by re-adding every entry and placing addedInfo right after the
			// entry equal to previousInfo under ==. If previousInfo is absent, addedInfo is never
			// added.
			ArrayList list = new ArrayList(Collection);
			Dictionary.Clear();
			foreach(CMemberInfo info in list)
			{
				Add(info);
				if (info == previousInfo) Add(addedInfo);
			}
		}
		//------------AddBefore-------------------
		public void AddBefore(CMemberInfo addedInfo, CMemberInfo nextInfo)
		{
			ArrayList list = new ArrayList(Collection);
			Dictionary.Clear();
			foreach(CMemberInfo info in list)
			{
				// For example, with A, B, C and nextInfo B, the result is A, addedInfo, B, C; if
				// nextInfo is absent, nothing is inserted.
				if (info == nextInfo) Add(addedInfo);
				Add(info);
			}
		}
		//----------------Add(CMemberInfoCollection-------------------
		public void Add(CMemberInfoCollection collection)
		{
			// Entries whose key already exists here are skipped, so the entries already present
			// win.
			foreach(CMemberInfo memberInfo in collection.Dictionary.Values) 
				Add(memberInfo);
		}		
		//------------------AddNamePrefix--------------------
		public void AddNamePrefix(string prefix)
		{
			ArrayList list = new ArrayList(Collection);
			Dictionary.Clear();
			foreach(CMemberInfo info in list)
			{
				// Renamed entries are re-added under whatever key GetKey() now gives. Any entry
				// whose new key collides with one already re-added is dropped.
				info.Name = prefix + info.Name;
				Add(info);
			}
		}
		//------------------------Remove------------------
		public void Remove(string propertyName)
		{
			// The name is used directly as the dictionary key; an absent key changes nothing.
			Dictionary.Remove(propertyName);
		}

		//------------------------ICloneable impl-----------------------
		//--------------------Clone------------------------
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		//------------------Private fields-------------
		private Type ClassType_;
		private ListDictionary Dictionary_ = new ListDictionary();
	}
}
