/*
 * Keeps per-property editing permissions as CPropertyRight objects keyed by property name, plus a
 * general description. Entries are added, updated or removed by name. Enumerating the object walks
 * the stored rights, which SetForAll and GetPropertiesNamesEditable use to change or collect
 * permissions in bulk.
 */
using System.Collections;
using System.Collections.Specialized;

namespace DraroVel
{
	public class CPropertiesRights : IEnumerable
	{
		private ListDictionary Dictionary_ = new ListDictionary();
		private string GeneralDescription_ = "";

		public CPropertiesRights()
		{}

		public ICollection Collection
		{ get { return Dictionary_.Values; } }


		/// <summary>
		/// Keys by PropertyName, so adding a second right for a name already present throws.
		/// </summary>
		public void Add(CPropertyRight propertyRight)
		{Dictionary_.Add(propertyRight.PropertyName, propertyRight);}

		public void Add(string[] propertiesNames, bool allowEditingForAll)
		{
			foreach(string propertyName in propertiesNames)
				Add(new CPropertyRight(propertyName, allowEditingForAll, ""));
		}

		public void Remove(string propertyName)
		{Dictionary_.Remove(propertyName);}

		public void RemoveRange(params string[] propertiesNames)
		{foreach(string propertyName in propertiesNames) Remove(propertyName);}

		public CPropertyRight Get(string propertyName)
		{return Dictionary_[propertyName] as CPropertyRight;}

		public void Set(string propertyName, bool allowEditing)
		{Set(propertyName, allowEditing, "");}
		
		/// <summary>
		/// Creates the right when it is missing, then overwrites both its permission and its
		/// description, so an existing description is replaced even by an empty one.
		/// </summary>
		public void Set(string propertyName, bool allowEditing, string description)
		{
			CPropertyRight propertyRight = Get(propertyName);
			if(propertyRight == null)
			{
				propertyRight = new CPropertyRight(propertyName, allowEditing, description);
				Add(propertyRight);
			}

			propertyRight.AllowEditing = allowEditing;
			propertyRight.Description = description;
		}

		public void SetForAll(bool allowEditingForAll)
		{
			foreach(CPropertyRight propertyPermission in this)
				propertyPermission.AllowEditing = allowEditingForAll;
		}

		public void Clear()
		{Dictionary_.Clear();}

		public string GeneralDescription
		{get{return GeneralDescription_;} set{GeneralDescription_ = value;}}

		/// <summary>
		/// Returns the names whose AllowEditing is true, or an empty array if there are none.
		/// </summary>
		public string[] GetPropertiesNamesEditable()
		{
			ArrayList propertiesNames = new ArrayList();
			foreach(CPropertyRight propertyPermission in this)
			{
  			if(propertyPermission.AllowEditing) 
					propertiesNames.Add(propertyPermission.PropertyName); 
			}
			return (string[])propertiesNames.ToArray(typeof(string));
		}


		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{ return Dictionary_.Values.GetEnumerator(); }

		#endregion
	}
}
