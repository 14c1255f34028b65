/*
 * Contract for a collection that vets additions and removals and creates objects from a listed
 * type.
 */
using System.Collections;

namespace BaseClasses
{
	/// <summary>
	/// ICollectionExtended interface summary.
	/// </summary>
	public interface ICollectionExtended
	{
		bool CanAdd(object obj);
		bool CanRemove(object obj);

		ICollection ObjectTypes { get; }

		object CreateObject(object objectType);
	}
}
