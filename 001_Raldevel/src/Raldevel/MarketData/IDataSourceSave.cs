using System.Collections;

namespace Raldevel.MarketData 
{
	/// <summary>
	/// Description of IDataSourceSave.
	/// </summary>
	public interface IDataSourceSave
	{
		/// <summary>
		/// Persists one or many objects.
		/// </summary>
		void SaveObject(object obj);
		void SaveObjects(ICollection objs);
	}
}
