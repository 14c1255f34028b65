/*
 * Describes a method parameter as a CMemberInfo, built either from explicit values or by
 * reflection over a ParameterInfo. The reflection constructor takes the first
 * CNameToShowAttribute, CategoryAttribute and DescriptionAttribute found. It falls back to the
 * parameter name, "Parameters" and an empty string when an attribute is absent or reading it
 * throws TypeLoadException.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace Settings
{
	public class CParameterInfo : CMemberInfo
	{
		//-------------------constructor (empty)-------------------
		public CParameterInfo() {}
		//-------------------constructor with params--------------------------
		public CParameterInfo(string name, string nameToShow, string description, string[] categories, Type type)
		{
			Name = name;
			NameToShow = nameToShow;
			Description = description;
			Categories = categories;
			Type = type;
		}
		//-------------------constructor with parameter--------------------------
		public CParameterInfo(ParameterInfo pi)
		{
			Name = pi.Name;
			object[] attrs;
			// NameToShow
			try 
			{
				attrs = pi.GetCustomAttributes(typeof(CNameToShowAttribute), true);
				if (attrs.Length > 0)
				{
					// Only the first attribute is used when several are present.
					CNameToShowAttribute nameToShowAttr = attrs[0] as CNameToShowAttribute;
					NameToShow = nameToShowAttr.NameToShow;
				}
				else NameToShow = pi.Name;
			}
			catch(TypeLoadException) { NameToShow = pi.Name; }
			// Category
			try 
			{
				attrs = pi.GetCustomAttributes(typeof(CategoryAttribute), true);
				if (attrs.Length > 0)
				{
					CategoryAttribute categoryAttr = attrs[0] as CategoryAttribute;
					Category = categoryAttr.Category;
				}
				else Category = "Parameters";
			}
			catch(TypeLoadException) { Category = "Parameters"; }
			// Description
			try 
			{
				attrs = pi.GetCustomAttributes(typeof(DescriptionAttribute), true);
				if (attrs.Length > 0)
				{
					DescriptionAttribute descriptionAttr = attrs[0] as DescriptionAttribute;
					Description = descriptionAttr.Description;
				}
				else Description = "";
			}
			catch(TypeLoadException) { Description = ""; }

			// The type comes from the parameter itself and needs no attribute, so it is assigned
			// outside the guarded reads.
			Type = pi.ParameterType;
		}
	}
}
