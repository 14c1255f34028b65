/*
 * Maps enum values to display names taken from BaseClasses.DisplayNameAttribute on each enum
 * field, falling back to the value's ToString. FromString maps a display name back to its value by
 * scanning all the values.
 */
using System;
using System.Collections;

using BaseClasses;

namespace Raldevel.Utils
{

	public abstract class EnumUtils
	{
  
		
		/// <summary>
		/// Names come back in Enum.GetValues order, which is sorted by underlying value.
		/// </summary>
		public  static string[] GetDisplayNames(Type enumType)
		{
			Array enumValues=Enum.GetValues(enumType);
			ArrayList ar = new ArrayList(enumValues.Length);
			foreach(Enum en in enumValues) ar.Add(EnumUtils.GetDisplayName(en));
			return (string[])ar.ToArray(typeof(string));
		}
		public static string  GetDisplayName(object value)
		{
			if(value == null) throw new ArgumentNullException("value");
			Type enumType =value.GetType();
			if(!enumType.IsEnum) throw new ArgumentException("'value' must have enum.", "value");
			// The field is found by the value's name, and only the first DisplayNameAttribute
			// returned is used, inherited ones included.
			System.Reflection.FieldInfo field=enumType.GetField(value.ToString()); ;
			object[] attributes = field.GetCustomAttributes(typeof(BaseClasses.DisplayNameAttribute),true);
			BaseClasses.DisplayNameAttribute  displayAttr=(attributes != null && attributes.Length > 0)? (BaseClasses.DisplayNameAttribute)attributes[0]:null;
			string str = value.ToString();
			if(displayAttr != null) str = displayAttr.DisplayName;
			return  str;
		}
		public static Enum FromString(Type enumType,string displayName)
		{
			Enum en = null;
			// Compares display names, not member names, with an exact case-sensitive match. The
			// first match wins, and null is returned when nothing matches.
			foreach(Enum en1 in Enum.GetValues(enumType))
			{
				string str = EnumUtils.GetDisplayName(en1);
				if(str == displayName)
				{
					en  = en1;
					break;
				}
			}
			return en;
		}
	
	}
}
