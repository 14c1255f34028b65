using System;

namespace DraroVel
{
	public class CZFormatTimeSpanTyped:CZFormat
	{
		public CZFormatTimeSpanTyped()
		{

		}
		/// <summary>
		/// TimeSpan values use TimeSpan.ToString, for example "1.02:03:04". Every other value goes
		/// to the base CZFormat, and a null value throws at GetType.
		/// </summary>
		public override string Format(object Value)
		{
			if(Value.GetType() == typeof(TimeSpan))
			{
				TimeSpan ts = (TimeSpan)Value;
				return ts.ToString();
			}
			else
				return base.Format (Value);
		}

	}
}
