/*
 * Attribute that carries a display name set in its constructor; NameToShow can be reassigned
 * later.
 */
using System;

namespace Settings
{
	public class CNameToShowAttribute : Attribute
	{
		string NameToShow_;
		public CNameToShowAttribute(string nameToShow)
		{
			NameToShow_ = nameToShow;
		}
		public string NameToShow { get { return NameToShow_; } set { NameToShow_ = value; } }
	}
}
