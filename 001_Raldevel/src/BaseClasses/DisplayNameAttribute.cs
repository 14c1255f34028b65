/*
 * Attribute that attaches a readable label to a field or property, and enum members use it that
 * way; an empty label marks the default instance, and ToString returns the label as stored.
 */
using System;

namespace BaseClasses
{
	/// <summary>
	/// DisplayName attribute summary.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class DisplayNameAttribute : Attribute
	{
		public static readonly DisplayNameAttribute Default = new DisplayNameAttribute();

		private string DisplayName_;

		public DisplayNameAttribute()
		{
			DisplayName_ = string.Empty;
		}

		public DisplayNameAttribute(string displayName)
		{
			DisplayName_ = CStringFunctions.Instance.NZ(displayName);
		}

		public string DisplayName
		{
			get
			{
				return DisplayName_;
			}
		}

		public override bool IsDefaultAttribute()
		{
			// True exactly when the label is empty, so both the parameterless constructor and
			// Default count as default.
			return DisplayName_ == string.Empty;
		}

		public override string ToString()
		{
			return DisplayName_;
		}
	}
}
