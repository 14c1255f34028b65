using System;

namespace FunctionComplexAnalysis
{
	/// <summary>
	/// Argument of a function: a name and the type of its value. Arguments are equal when their
	/// names are equal, so a probe built from the name alone finds the argument.
	/// </summary>
	public class CArgument
	{
		#region Fields

		private string Name_ = "";
		private Type Type_ = typeof(object);

		#endregion

		#region Constructors

		public CArgument()
		{
		}

		public CArgument(string name, Type type)
		{
			Name = name;
			Type = type;
		}

		#endregion

		#region Properties

		public string Name
		{
			get { return Name_; }
			set { Name_ = value; }
		}

		public Type Type
		{
			get { return Type_; }
			set { Type_ = value; }
		}

		#endregion

		#region Object Members

		public override bool Equals(object obj)
		{
			CArgument argument = obj as CArgument;
			return argument != null && argument.Name == Name;
		}

		public override int GetHashCode()
		{
			return Name == null ? 0 : Name.GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}

		#endregion
	}
}
