/*
 * Adds a third mode to the preset-or-custom format string, in which the pattern is built from a
 * template and a count of decimal digits. While UseDecimalDigitsFormat is on, this mode takes
 * precedence over both custom and preset modes.
 */
using System;

namespace DraroVel.Formats
{
	[Serializable]
	public class CFormatStringNumber : CFormatStringComplex
	{
		public CFormatStringNumber(string name, string description, string formatString, 
									object exampleValue, string formatStringNumber, 
			params object [] formatStrings) : 
		base(name, description, formatString, exampleValue, formatStrings)
		{
			FormatStringNumber	=	formatStringNumber;
		}

		public override string FormatString
		{
			get 
			{
				if (UseDecimalDigitsFormat)
				{
					// The template is used as a composite format string whose {0} receives a run
					// of zeros. For example, a template of "0.{0}" with DecimalDigits 3 yields
					// "0.000".
					string	formatString	=	FormatStringNumber;
					string	decimals		=	Zeroes(DecimalDigits);
					formatString			=	string.Format(formatString, decimals);
					return formatString;
				}
				else
					return base.FormatString;  
			}
		}

		protected string Zeroes(int number)
		{
			string			zeros	=	"";

			for (int i = 0; i < number; i++) 
				zeros				+=	"0";
    
			return zeros;
		}

		
		public bool UseDecimalDigitsFormat
		{
			set	{UseDecimalDigitsFormat_	=	value;}
			get {return UseDecimalDigitsFormat_;}
		}
		public const int DecimalDigitsMinimum	=	0;
		public const int DecimalDigitsMaximum	=	12;
		
		public string FormatStringNumber
		{
			set	{FormatStringNumber_	=	value;}
			get {return FormatStringNumber_;}
		}
		
		public int DecimalDigits
		{
			set	
			{
				// Values outside 0 to 12 are silently ignored and the previous count is kept. The
				// default of 0 gives an empty run of zeros.
				if (value < DecimalDigitsMinimum || value > DecimalDigitsMaximum)
					return;
				
				DecimalDigits_				=	value;
			}
			get {return DecimalDigits_;}
		}
		

		#region Private Fields

		bool			UseDecimalDigitsFormat_;
		string			FormatStringNumber_;
		int				DecimalDigits_;

		#endregion

	}
}
