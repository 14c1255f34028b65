/*
 * Pairs a function argument with a value and formats them as "argument = value" text.
 */
using System.Windows.Forms;

using BaseClasses;
using DraroVel;

using FunctionComplexAnalysis;
using ExcelLink;

namespace FunctionComplexAnalysis
{
	/// <summary>
	/// CArgumentValue class summary.
	/// </summary>
	public class CArgumentValue
	{
		private CArgument Argument_ = null;
		private object Value_ = null;
		
		public CArgumentValue(CArgument argument, object value)
		{
			Argument = argument;
			Value = value;
		}

		public CArgument Argument
		{
			set
			{
				Argument_ = value;
			}
			get
			{
				// A missing argument is replaced by a new empty CArgument, even after null was
				// assigned, so callers and ToString never see null here.
				if(Argument_ == null)
					Argument_ = new CArgument();
				return Argument_;
			}
		}

		public object Value
		{
			set
			{
				Value_ = value;
			}
			get
			{
				return Value_;
			}
		}

		public override string ToString()
		{
			// A null Value is shown as empty text.
			return Argument.ToString() + " = " + System.Convert.ToString(Value);
		}
	}
}
