/*
 * Replaces field values that CNullObjects reports as null with a per-type default from
 * GetDefaultValue. The base version returns null for every type, so it leaves objects unchanged.
 * Values come only from a subclass installed through the settable Instance.
 */
using System;
using System.Reflection;
using static BaseClasses.Functions;

namespace DraroVel
{
	public class CDefaultValuesFactory
	{
		private static CDefaultValuesFactory Instance_;
 
		public CDefaultValuesFactory()
		{
		}

		public static CDefaultValuesFactory Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CDefaultValuesFactory();
				return Instance_;
			}
			set
			{
				Instance_ = value;
			}
		}

		public virtual object GetDefaultValue(Type type)
		{
			return null;
		}

		public void InitializeObject(object obj)
		{
			FieldInfo[] fields = ReflectionFunctions.GetAllFields(obj.GetType());
			foreach (FieldInfo field in fields)
			{
				object objFieldValue = field.GetValue(obj);

				if (CNullObjects.Instance.IsNull(objFieldValue))
				{
					objFieldValue = GetDefaultValue(field.FieldType);
					if (objFieldValue != null) field.SetValue(obj,objFieldValue);
				}
			}
		}
	}
}
