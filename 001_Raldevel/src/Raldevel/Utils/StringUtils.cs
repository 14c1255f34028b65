/*
 * Static string helpers for empty checks, null-safe conversion and joining member names into a
 * dotted path.
 */
namespace Raldevel.Utils
{
using System;
using System.Text;

public abstract class StringUtils
{
	public static bool IsEmpty(string value)
	{
		return (value == null || value == String.Empty);
	}	

	public static string NZ(object value)
	{
		return (value == null ? String.Empty : 
			value is string ? (string)value : value.ToString());	
	}

	/// <summary>
	/// Each member containing dots is split into its parts, then all parts are joined with single
	/// dots, e.g. ("Order", "Client.Name") builds "Order.Client.Name." and the trailing dot is cut
	/// to give "Order.Client.Name".
	/// </summary>
	public static string JoinMembers(params string[] members)
	{
		if (members == null || members.Length == 0) 
            return String.Empty;
		else if (members.Length == 1)
			return NZ(members[0]);
		else
		{
			StringBuilder sb = new StringBuilder();
			for (int i=0; i<members.Length; i++)
			{
				if (members[i] == null || members[i].IndexOf('.') == -1)
					sb.AppendFormat("{0}.", NZ(members[i]));
				else
					foreach (string s in members[i].Split('.')) 
						sb.AppendFormat("{0}.", NZ(s));				
			}
			if (sb[0] == '.') 
                sb.Remove(0, 1);
			if (sb[sb.Length-1] == '.') 
                sb.Remove(sb.Length-1, 1);
			return sb.ToString();
		}
	}
}
}
