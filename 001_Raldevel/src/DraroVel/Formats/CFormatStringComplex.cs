/*
 * A named format string that either holds its own custom pattern or defers to a preset chosen from
 * a list of CFormatString entries. The constructor fills the list and, if any presets were given,
 * selects the first and turns custom mode off. FormatString then resolves from the mode and the
 * selection.
 */
using System;
using System.Collections;

namespace DraroVel.Formats
{
	[Serializable]
	public class CFormatStringComplex : CFormatString
	{
		public CFormatStringComplex(string name, string description, string formatString, object exampleValue, params object[] formatStrings) :
		base(name, description, formatString, exampleValue)
		{
			// Every extra argument is expected to be a CFormatString, since the first one is cast
			// to it. With no presets the object stays in custom mode.
			FormatStrings.AddRange(formatStrings);
			
			if (formatStrings.Length != 0)
			{
				FormatStringSelected	=	(CFormatString) formatStrings[0];
				IsCustom				=	false;
			}
			else
			{
				IsCustom				=	true;
			}
		}

		public override string FormatString
		{
			get 
			{
				// Custom mode returns the base class's own pattern. Otherwise it returns the
				// selected preset's pattern, or an empty string when nothing is selected.
				if (IsCustom)
					return base.FormatString;
				else if (FormatStringSelected != null)
					return FormatStringSelected.FormatString;
				else
					return "";
			}					 
		}
		public ArrayList	FormatStrings
		{
			get {return FormatStrings_;}
		}
		public CFormatString FormatStringSelected
		{
			set	
			{
				// Null clears the selection; a non-null value must already be in FormatStrings, or
				// an ArgumentException is thrown.
				if (value != null && !FormatStrings.Contains(value))
					throw (new ArgumentException("Passed format string was not found in FormatStrings collection."));
				
				FormatStringSelected_	=	value;
			}
			get {return FormatStringSelected_;}
		}
		
		public bool IsCustom
		{
			set	{IsCustom_		=	value;}
			get {return IsCustom_;}
		}
		

		#region Private Fields

		CFormatString	FormatStringSelected_;
		ArrayList		FormatStrings_	=	new ArrayList();
		bool			IsCustom_		=	true;

		#endregion

	}
}
