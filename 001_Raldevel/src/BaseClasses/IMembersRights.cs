namespace BaseClasses
{
	/// <summary>
	/// Rights on both the properties and the methods of an object, checked by name.
	/// </summary>
	public interface IMembersRights : IPropertiesRights, IMethodsRights
	{
	}
}
