/*
 * Contract exposing a collection that describes an object's methods.
 */
namespace Settings
{
	public interface IMethodsInfo
	{
		CMemberInfoCollection MethodsInfo { get; }
	}
}
