/*
 * Describes a method for the settings UI: name, display name, description, categories, return
 * type, parameters and a CanLaunch flag. When built from a MethodInfo, Type is the return type and
 * each parameter is wrapped in a CParameterInfo.
 */
using System;
using System.Reflection;

using BaseClasses;

namespace Settings
{
	public class CMethodInfo : CMemberInfo 
	{
		private CMemberInfoCollection Parameters_ = new CMemberInfoCollection();

		private bool CanLaunch_ = true;

		public CMethodInfo()
		{

		}

		public CMethodInfo(MethodInfo mi) : base(mi)
		{
			Type = mi.ReturnType;

			ParameterInfo[] parametersInfo = mi.GetParameters();

			foreach(ParameterInfo pi in parametersInfo)
				Parameters.Add((CMemberInfo)new CParameterInfo(pi));
		}

		public CMethodInfo(string name, string nameToShow, string description, string[] categories, Type type)
		{
			Name = name;
			NameToShow = nameToShow;
			Description = description;
			Categories = categories;
			Type = type;
		}
		public CMethodInfo(string name, string nameToShow, string description, string[] categories, bool canLaunch, Type type) : this(name,nameToShow,description,categories,type)
		{
			CanLaunch_ = canLaunch;
		}


		public CMemberInfoCollection Parameters
		{
			get
			{
				return Parameters_;
			}
		}

		/// <summary>
		/// The key is the name plus the parameter types, so overloads get different keys, for
		/// example "Calc (System.Double, System.Int32)", or "Calc ()" when there are no parameters.
		/// Each parameter entry is cast to CParameterInfo.
		/// </summary>
		public override object GetKey()
		{
			string key = Name;

			string paramsKey = " (";

			foreach(CParameterInfo pi in Parameters_.Collection)
			{
				if(paramsKey == " (")
					paramsKey += pi.Type.ToString();
				else
					paramsKey += ", " + pi.Type.ToString();
			}
			paramsKey += ")";

			key += paramsKey;

			return key;
		}

		public bool CanLaunch
		{
			get
			{
				return CanLaunch_;
			}
			set
			{
				CanLaunch_ = value;
			}
		}

	}
}
