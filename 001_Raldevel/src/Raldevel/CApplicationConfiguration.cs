/*
 * Read-only access to appSettings values, with a fallback for missing or empty keys.
 */
using System.Configuration;

namespace Raldevel
{
	public class CApplicationConfiguration
	{
		/// <summary>
		/// Protected, so only derived classes create instances.
		/// </summary>
		protected CApplicationConfiguration()
		{
		}
		public string this[string key]
		{
			get
			{
				string result = ConfigurationSettings.AppSettings[key];
				return result;
			}
		}
		public string GetValue(string key, string defaultValue)
		{
			string result = this[key];
			if (result == "" || result == null) result = defaultValue;

			return result;
		}
	}
}
