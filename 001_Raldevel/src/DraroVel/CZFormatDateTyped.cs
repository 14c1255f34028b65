using System;

namespace DraroVel
{
	/// <summary>
	/// The text of a date while it is typed; CZFieldDate.FromTypedToValue reads it back with
	/// DateTime.Parse.
	/// </summary>
	public class CZFormatDateTyped : CZFormat
	{
		public CZFormatDateTyped()
		{
		}

		/// <summary>
		/// A date at midnight shows the short date only; a date with a time of day keeps the time,
		/// so editing does not drop it. Other types go to the base format; a null value throws.
		/// </summary>
		public override string Format(object Value)
		{
			if (Value.GetType() == typeof(DateTime))
			{
				DateTime date = (DateTime)Value;
				if (date.TimeOfDay == TimeSpan.Zero)
					return date.ToString("d");
				return date.ToString("G");
			}
			else
				return base.Format(Value);
		}
	}
}
