namespace DbCollection
{
	/// <summary>
	/// Implementes more information than IPersistentInfo
	/// </summary>
	public interface IExtraPersistentInfo : IPersistentInfo
	{
		/// <summary>
		/// Adds the cluster name to the saved property list.
		/// </summary>
		string ClusterName { get; }
	}
}
