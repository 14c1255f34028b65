/*
 * Maps a named dataset to the Datasets table through XPO, persisting only the members declared
 * here. It describes its columns to grid and editor code through two property-info interfaces.
 * Sorting and display both go through the name.
 */
using System;
using DevExpress.Xpo;
using DbCollection;

namespace DbObjects
{
	[Serializable, PersistentAttribute("Datasets")]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclared)]
	public class CDataset : CXpoObject, IComparable, BaseClasses.IPropertiesInfo, Settings.IPropertiesInfo
	{
		private string Name_ = "";
		private string Description_ = "";

		public CDataset()
		{
		}

		public CDataset(Session session)
		: base(session)
		{
		}

		/// <summary>
		/// Exposes the XPO object key as a read-only ID for display.
		/// </summary>
		public int Id
		{
			get
			{
				return ObjectId;
			}
		}

		/// <summary>
		/// Stored in a 50-character Name column; it starts as an empty string, so ToString on a new
		/// object returns text rather than null.
		/// </summary>
		[Persistent("Name"), Size(50)]
		public string Name
		{
			get
			{
				return Name_;
			}
			set
			{
				Name_ = value;
			}
		}

		[Persistent("Description"), Size(50)]
		public string Description
		{
			get
			{
				return Description_;
			}
			set
			{
				Description_ = value;
			}
		}

		#region IPropertiesInfo
		public string[] PropertiesToShow
		{
			get
			{
				return new string[]{"Id", "Name", "Description"};
			}
		}

		public string[] PropertiesToEdit
		{
			get
			{
				// Returns null here, while PropertiesToShow lists three names; the display mapping
				// below only renames Id to ID.
				return null;
			}
		}

		public string GetPropertyNameDisplay(string propertyName)
		{
			if (propertyName == "Id")
				return "ID";
			else
				return propertyName;
		}
		#endregion

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Compares by name text, and obj must be non-null because its ToString is called.
		/// </summary>
		public int CompareTo(object obj)
		{
			return ToString().CompareTo(obj.ToString());
		}
		#region IPropertiesInfo
		public Settings.CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				// A fresh collection is built on every read, with the same three columns as
				// PropertiesToShow and matching display names.
				Settings.CPropertyInfoCollection propInfos = new Settings.CPropertyInfoCollection(GetType());
				propInfos.Add("Id", "ID", "", "", typeof(object), true);
				propInfos.Add("Name", "Name", "", "", typeof(object), true);
				propInfos.Add("Description", "Description", "", "", typeof(object), true);
				return propInfos;
			}
		}
		#endregion
	}
}
