using System;

namespace DraroVel
{
	/// <summary>
	/// базовый класс для фабрик...
	/// </summary>
	//V2.2.1
	public class CFactoryByType
	{
		public CFactoryByType()
		{
		}

		/// <summary>
		/// The type needs a public parameterless constructor, otherwise Activator throws.
		/// </summary>
		public virtual object CreateObject(Type type)
		{
			object obj = System.Activator.CreateInstance(type);
			return obj;
		}
	}
}
