/*
 * Two CZFormat subclasses each format one value type themselves, TimeSpan through its own ToString
 * and string unchanged, and pass every other value to the base Format.
 */
using System;
using XtraEditors = DevExpress.XtraEditors;
using XtraRepositoryItems = DevExpress.XtraEditors.Repository;

namespace DraroVel
{
	public class CZFormatTimeSpanFormatted : CZFormat
	{
		public CZFormatTimeSpanFormatted()
			: base()
		{ 
		}

		public override string Format(object Value)
		{
			if (Value.GetType() == typeof(TimeSpan))
			{
				return ((TimeSpan)Value).ToString();
			}
			else
				return base.Format(Value);
		}
	}
	public class CZFormatText : CZFormat
	{
		public CZFormatText()
			: base()
		{
		}

		public override string Format(object Value)
		{
			if (Value is string)
			{
				return (string)Value;
			}
			else
				return base.Format(Value);
		}
	}
}
