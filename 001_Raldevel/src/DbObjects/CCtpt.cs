/*
 * Describes a counterparty or branch record persisted in the "Ctpts" table, with names, location,
 * phone and a type. The display name switches between short and full name by a static flag shared
 * by all instances, and ToString and CompareTo follow that name, so sort order changes when the
 * flag changes. The remaining members feed generic property editors: lists of shown and editable
 * property names, a display-caption lookup, and two property-info builders, one of which locks the
 * ordinary fields and then adds the VaR type.
 */
using System;
using System.Collections;
using System.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DbCollection;
using Settings;
using System.Collections.Specialized;

namespace DbObjects
{
    [Serializable]
    [DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	[Persistent("Ctpts")]
    public class CCtpt : CXpoObject, IComparable, BaseClasses.IPropertiesInfo, IPropertiesInfo, IFormTitleText
	{
		/// <summary>
		/// Static, so one setting applies to every CCtpt in the process.
		/// </summary>
		static bool ShowShortName_ = true;

		#region Persistent Properties

		/// <summary>
		/// New objects start with these values until they are assigned or loaded.
		/// </summary>
		string FullName_ = "Ctpt";
		string ShortName_ = "Ctpt";
		string Country_ = "";
		string City_ = "Moscow";
		string Address_ = "";
		string Phone_ = "";

        #region enmCtptTypes

        public enum enmCtptTypes
        {
            Counterparty = 0,
            Branch = 1
        }

        /// <summary>
        /// Builds a new dictionary on each access, mapping display text to enum value in insertion
        /// order.
        /// </summary>
        public static IDictionary enmCtptTypesDictionary
        {
            get
            {
                ListDictionary o = new ListDictionary();
                o.Add("Counterparty", enmCtptTypes.Counterparty);
                o.Add("Branch", enmCtptTypes.Branch);

                return o;
            }
        }

        #endregion
        enmCtptTypes Type_ = enmCtptTypes.Counterparty;
            													
		#endregion

		#region enmCtptTypes (Var)
		
		public enum enmCtptTypesVar
		{
			Client,
			Ctpt,
			CtptRiskLicense
		}

		/// <summary>
		/// Like enmCtptTypesDictionary, rebuilt on each access; the third entry's display key
		/// differs from the enum member name.
		/// </summary>
		public static IDictionary enmCtptTypesVarDictionary { get{ ListDictionary o = new ListDictionary();

		o.Add("Client", enmCtptTypesVar.Client);
		o.Add("Ctpt", enmCtptTypesVar.Ctpt);
		o.Add("Ctpt (License at Risk)", enmCtptTypesVar.CtptRiskLicense);

		return o; } }
		
		#endregion
		
        public CCtpt()
            : base()
        {
        }

        public CCtpt(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Read-only view of the inherited ObjectId.
        /// </summary>
        public int Id
        {
            get { return ObjectId; }
        }



        [Size(50), Persistent("FullName")]
        public string FullName { get { return FullName_; } set { FullName_ = value; } }


        
        [Persistent("ShortName"), Size(50)]
        public string ShortName { get { return ShortName_; } set { ShortName_ = value; } }

        public static bool ShowShortName { get { return ShowShortName_; } set { ShowShortName_ = value; } }

        public string Name
        {
            get { if (ShowShortName) return ShortName; else return FullName; }
        }



        [Size(50), Persistent("Country")]
        public string Country { get { return Country_; } set { Country_ = value; } }

        [Size(50), Persistent("City")]
        public string City { get { return City_; } set { City_ = value; } }


        [Persistent("Address"), Size(50)]
        public string Address { get { return Address_; } set { Address_ = value; } }

        [Size(50), Persistent("Phone")]
        public string Phone { get { return Phone_; } set { Phone_ = value; } }

        [Persistent("Type")]
        public enmCtptTypes Type { get { return Type_; } set { Type_ = value; } }

        /// <summary>
        /// Exposes the type as its underlying int (Counterparty 0, Branch 1); the setter casts
        /// without checking, so an int outside these stores an undefined enum value.
        /// </summary>
        public int DbType { get { return (int)Type_; } set { Type_ = (enmCtptTypes)value; } }

        public enmCtptTypesVar TypeVar { get { return enmCtptTypesVar.Client; } set { } }


        public string[] PropertiesToShow 
		{ 
			get 
			{ 
				string[] result = new string[]{
					"Id"
					, "FullName"
					, "ShortName"
					, "Country"
					, "City"
					, "Address"
					, "Phone"
					, "Type"
					, "TypeVar"}; return result;

			} 
		}

		public string[] PropertiesToEdit 
		{ 
			get 
			{ 
				string[] result = new string[]{
					"TypeVar"
					}; return result;
			} 
		}

		/// <summary>
		/// Maps property names to display captions; unknown names come back unchanged.
		/// </summary>
		public string GetPropertyNameDisplay(string propertyName)
		{
			if (propertyName == "Id")
				return "ID";
			#region Switch

			else if (propertyName == "FullName")
				return "Full Name";
			else if (propertyName == "ShortName")
				return "Short Name";
			else if (propertyName == "Country")
				return "Country";
			else if (propertyName == "City")
				return "City";
			else if (propertyName == "Address")
				return "Address";
			else if (propertyName == "Phone")
				return "Phone";
			else if (propertyName == "Type")
				return "Ctpt Type";
			else if (propertyName == "TypeVar")
				return "Ctpt Type (VaR)";
			else
				return propertyName;
			
			#endregion
		}
		
		#region IPropertiesInfo Members

        public override string ToString()
        {
            return Name;
        }

        #region IComparable Members

        /// <summary>
        /// Compares display names, so the order depends on ShowShortName; obj must be non-null
        /// because its ToString is called, and any object type is accepted.
        /// </summary>
        public int CompareTo(object obj)
        {
            return ToString().CompareTo(obj.ToString());
        }

        #endregion

        /// <summary>
        /// Id is added with false in the last argument and every other field with true; a new
        /// collection is built on each call.
        /// </summary>
        public CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                CPropertyInfoCollection o = new CPropertyInfoCollection(GetType());

                o.Add("Id", "ID", "", "", typeof(object), false);

                o.Add("FullName", "Full Name", "", "", typeof(object),true);
                o.Add("ShortName", "Short Name", "", "", typeof(object),true);

                o.Add("Country", "Country", "", "", typeof(object),true);
                o.Add("City", "City", "", "", typeof(object),true);
                o.Add("Address", "Address", "", "", typeof(object),true);
                o.Add("Phone", "Phone", "", "", typeof(object),true);

                o.Add("Type", "Ctpt Type", "", "", typeof(object),true);

                return o;
            }
        }

        /// <summary>
        /// Since PropertiesInfo returns a fresh collection, setting AllowEditing to false here does
        /// not affect other callers; TypeVar is added after the loop, so the loop does not touch
        /// it.
        /// </summary>
        public CPropertyInfoCollection PropertiesInfoWithVarCtptType
        {
            get
            {
                CPropertyInfoCollection o = PropertiesInfo;

                foreach (CPropertyInfo i in o.Collection)
                {
                    i.AllowEditing = false;
                }

                o.Add("TypeVar", "Ctpt Type (VaR)", "", "", typeof(object),true);

                return o;
            }
        }

        #endregion

        #region IFormTitleText Members

        public string FormTitleText
        {
            get { return "Ctpt"; }
        }

	#endregion
		
	}
}
