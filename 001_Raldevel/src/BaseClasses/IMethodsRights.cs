namespace BaseClasses
{
	/// <summary>
	/// Описание IMethodsRights.
	/// </summary>
	public interface IMethodsRights
	{
		/// <summary>
		/// Permission check keyed by method name.
		/// </summary>
		bool CanLaunchMethod(string methodName);
	}
}
