// Stand-in for DevExpress XPO (DevExpress.Xpo.Metadata in DevExpress.Xpo.dll): the class
// dictionary. GetClassInfo registers a class; the stand-in reads a class's mapping by reflection
// when it first stores or loads it, so the dictionary only hands out class infos.
using System;
using System.Collections.Generic;

namespace DevExpress.Xpo.Metadata
{
	/// <summary>Mapping information of one persistent class.</summary>
	public class XPClassInfo
	{
		private readonly Type ClassType_;

		internal XPClassInfo(Type classType)
		{
			ClassType_ = classType;
			// Reads the class's members now, as a registration does.
			XpoClassInfo.Get(classType);
		}

		public Type ClassType { get { return ClassType_; } }
	}

	public abstract class XPDictionary
	{
		private readonly Dictionary<Type, XPClassInfo> Classes_ = new Dictionary<Type, XPClassInfo>();

		public XPClassInfo GetClassInfo(Type classType)
		{
			lock (Classes_)
			{
				XPClassInfo info;
				if (!Classes_.TryGetValue(classType, out info))
				{
					info = new XPClassInfo(classType);
					Classes_.Add(classType, info);
				}
				return info;
			}
		}
	}

	/// <summary>A dictionary filled from the classes' attributes.</summary>
	public class ReflectionDictionary : XPDictionary
	{
	}
}
