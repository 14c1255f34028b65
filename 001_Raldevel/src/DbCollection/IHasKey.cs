namespace DbCollection
{
	/// <summary>
	/// Интерфейс для объектов, которые когда-либо сохранялись в БД.
	/// </summary>
	public interface IHasKey
	{
		/// <summary>
		/// The key under which the object is stored.
		/// </summary>
		object Key{get;set;}
	}
}
