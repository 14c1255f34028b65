/*
 * A list of argument/value pairs searched linearly by CArgument equality; if an argument appears
 * twice, the first match wins.
 */
using System;
using System.Collections.Generic;

using BaseClasses;
using FunctionComplexAnalysis;
using Log;

namespace FunctionComplexAnalysis
{
	public class CArgumentsValues:List<CArgumentValue>
	{
		public CArgumentsValues()
		{
		}
		/// <summary>
		/// A null collection gives an empty list; each element must be a CArgumentValue or the cast
		/// in the loop throws.
		/// </summary>
		public CArgumentsValues(System.Collections.ICollection collection)
		{
			if (collection != null)
			{
				foreach (CArgumentValue item in collection)
					Add(item);
			}
		}
		/// <summary>
		/// Reading a missing argument returns null, and writing one is silently ignored; use
		/// GetArgumentWithAdd to create entries.
		/// </summary>
		public Object this [CArgument argument]
		{
			get
			{
				CArgumentValue item = GetArgument(argument);

				return (item != null ? item.Value : null);
			}
			set
			{
				CArgumentValue item = GetArgument(argument);
				if (item != null) item.Value = value;
			}
		}
		public CArgumentValue GetArgument(CArgument argument)
		{
			CArgumentValue result = null;
			foreach (CArgumentValue arg in this)
				if (arg.Argument.Equals(argument))
				{
					result = arg;
					break;
				}

			return result;
		}
		public CArgumentValue GetArgument(string name)
		{
			// Builds a probe argument from the name, so whether it matches depends on how
			// CArgument.Equals compares.
			CArgument arg = new CArgument(name, typeof(CArgument));
			CArgumentValue result = GetArgument(arg);
			return result;
		}
		public CArgumentValue GetArgumentWithAdd(CArgument argument, object defaultValue)
		{
			CArgumentValue item = GetArgument(argument);
			if (item == null)
			{
				item = new CArgumentValue(argument, defaultValue);
				Add(item);
			}

			return item;
		}
		public CArgumentValue GetArgumentWithAdd(CArgument argument)
		{
			return GetArgumentWithAdd(argument, null);
		}
		public List<CArgument> Arguments
		{
			get
			{
				List<CArgument> result = new List<CArgument>();
				foreach (CArgumentValue item in this)
					result.Add(item.Argument);
				return result;
			}
		}
		public CArgumentsValues Clone()
		{
			CArgumentsValues result = new CArgumentsValues();
			Object value;
			foreach (CArgumentValue item in this)
			{
                // Values implementing ICloneable are cloned and others are shared with the source;
                // the CArgument keys are always shared.
                value = item.Value is System.ICloneable ? ((System.ICloneable)item.Value).Clone() : item.Value;
                result.Add(new CArgumentValue(item.Argument, value));
			}

			return result;
		}
	}
}
