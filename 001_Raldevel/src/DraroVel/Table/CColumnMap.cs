/*
 * Maps one grid column to a property of a row object. CColumnMapBase reads and writes through a
 * cached PropertyInfo when it can, otherwise through the property name using the Functions
 * helpers. CTableColumnMap stores the column name, property name, type, format and edit flag, and
 * moves values between a C1FlexGrid Row and the object. Property names containing dots are kept as
 * expressions and resolved by name on each access.
 */
using System;
using System.Reflection;

namespace DraroVel.Table
{
	public class CColumnMapBase
	{
		public CColumnMapBase()
		{
		}

		/// <summary>
		/// The cached PropertyInfo is used only when its ReflectedType is exactly the object's
		/// runtime type; subclasses fall back to lookup by name. With no property and no name, the
		/// object itself is the cell value.
		/// </summary>
		public object GetPropertyValue(object obj, PropertyInfo propertyInfo, string propertyName)
		{
			object returnObj = null;

			if(propertyInfo != null && propertyInfo.CanRead && propertyInfo.ReflectedType == obj.GetType())
				returnObj = propertyInfo.GetValue(obj,null);
			else if(propertyName != null && propertyName != "")
				returnObj = BaseClasses.Functions.GetPropertyValue(propertyName,obj);
			else 
				returnObj = obj;

			return returnObj;

		}
		/// <summary>
		/// Unlike the getter, this does not compare the PropertyInfo's reflected type before using
		/// it.
		/// </summary>
		public void SetPropertyValue(object obj, PropertyInfo propertyInfo, string propertyName, object value)
		{

			if(propertyInfo != null && propertyInfo.CanWrite)
				propertyInfo.SetValue(obj,value,null);
			else if(propertyName != null && propertyName != "")
				BaseClasses.Functions.SetPropertyValue(propertyName,obj,value);
			else 
				obj = value;

		}
	}
	public class CTableColumnMap : CColumnMapBase
	{
		private string PropertyName_;
		private PropertyInfo Property_;
		private string ColumnName_;
		private bool AllowEditing_;
		private Type PropertyType_;
		private string FormatString_;

		/// <summary>
		/// A null type turns off the lookup. A dotted name takes its type from propertyType. A
		/// plain name looked up here must exist or ArgumentException is thrown. In every other case
		/// PropertyType is type itself and Property stays null, so access goes by name or by the
		/// whole object.
		/// </summary>
		public CTableColumnMap(string propertyName, string columnName,string formatString,Type type, Type propertyType, bool allowEditing, bool getPropertyInConstructor)
		{
			PropertyName_ = propertyName;
			FormatString_ = formatString;

			if(type == null)
				getPropertyInConstructor = false;

			// Check if there is an expression as a property name and if so:
			// just write it in the class member so that later we can handle it.
			if(propertyName != null && propertyName.IndexOf('.')!= -1)
			{      
				PropertyName_ = propertyName;
				PropertyType_ = propertyType;
			}
			else if(propertyName != null && propertyName != "" && getPropertyInConstructor)
			{
				Property_ = type.GetProperty(propertyName);

				if(Property_==null)
				{
					string message = string.Format("The property {0} was not found in the class {1}.",propertyName,type.Name);

					throw new ArgumentException(message);
				}

				PropertyType_ = Property_.PropertyType;
			}
			else
				PropertyType_ = type;

			ColumnName_ = columnName;
			AllowEditing = allowEditing;

		}

		public CTableColumnMap(string propertyName, string columnName, Type type, bool allowEditing, bool getPropertyInConstructor) : this(propertyName, columnName,string.Empty,type,typeof(object), allowEditing, getPropertyInConstructor)
		{
		}

		public CTableColumnMap(string propertyName, string columnName, Type type, bool allowEditing) : this(propertyName, columnName, string.Empty, type, typeof(object), allowEditing, true)
		{
		}

		/// <summary>
		/// The column is editable exactly when the property has a setter.
		/// </summary>
		public CTableColumnMap(string propertyName, Type type):this(propertyName,propertyName,string.Empty,type,typeof(object), false,true)
		{
			if(Property_ != null)
				AllowEditing = Property_.CanWrite;
		}

		/// <summary>
		/// An empty property name makes the column show the whole object.
		/// </summary>
		public CTableColumnMap(Type type, string columnName):this(string.Empty,columnName,string.Empty,type,typeof(object),false,true)
		{
		}

		public string PropertyName
		{ 
			get
			{
				return PropertyName_;
			}

		}

		public PropertyInfo Property
		{
			get
			{
				return Property_;
			}
			set
			{
				Property_ = value;
			}
		}

		public Type PropertyType
		{ 
			get
			{
				return PropertyType_;
			}
		}

		public string ColumnName
		{
			get
			{
				return ColumnName_;
			}
			set
			{
				ColumnName_ = value;
			}
		}

		public string FormatString
		{
			get
			{
				return FormatString_;
			}
			set
			{
				FormatString_ = value;
			}
		}

		public object GetPropertyValue(object obj)
		{
			object returnObj = GetPropertyValue(obj, Property, PropertyName);
			return returnObj;

		}
		public void SetPropertyValue(object obj, object value)
		{
			SetPropertyValue(obj, Property, PropertyName, value);

		}

		/// <summary>
		/// A failed read is logged and the cell shows "Error". If even that write fails it is
		/// ignored, so one bad cell does not stop the row.
		/// </summary>
		public void WriteRow(C1.Win.C1FlexGrid.Row row, object obj)
		{
			try
			{
				object value = GetPropertyValue(obj);
				row[ColumnName] = value;
			}
			catch(Exception ex)
			{
				CGui.Exception(ex);
				try
				{
					row[ColumnName] = "Error";
				}
				catch
				{

				}
			}
		}

		/// <summary>
		/// Writes the cell into the object without checking AllowEditing; any exception reaches the
		/// caller.
		/// </summary>
		public void ReadRow(C1.Win.C1FlexGrid.Row row, object obj)
		{
			object value = row[ColumnName];

			SetPropertyValue(obj,value);

		}

		public bool AllowEditing
		{
			get
			{
				return AllowEditing_;
			}
			set
			{
				AllowEditing_ = value;
			}

		}


	}
}
