namespace DbCollection
{
	/// <summary>
	/// IDataDictionaryValue interface summary.
	/// </summary>
	public interface IDataDictionaryValue
	{
		/// <summary>
		/// A value is identified by the pair of Cluster and Property.
		/// </summary>
		string Cluster { get; }
		string Property { get; }
		string Value { get; set; }
	}
}
