/*
 * Internal XPO object contract with a read-only key and a SetObject method taking a source and a
 * new-object flag.
 */
using DevExpress.Xpo;

namespace Raldevel.MarketData.XPO
{
	/// <summary>
	/// Описание IXpoObject.
	/// </summary>
	interface IXpoObject : IXPSimpleObject 
	{
		object Key {get;}
		void SetObject(object source, bool isNew);
	}
}
