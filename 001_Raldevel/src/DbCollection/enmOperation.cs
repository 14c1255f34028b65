using System;

namespace DbCollection
{
	/// <summary>
	/// Enum определяющий вид операции с БД объектов
	/// </summary>
	public enum enmOperation
	{                   
		/// <summary>
		/// Выборка объектов из БД.
		/// </summary>
		Select = 0, 
		/// <summary>
		/// Вставка объектов в БД(Добавление новой записи).
		/// </summary>
		Insert = 1, 
		/// <summary>
		/// Обновление объектов в БД.
		/// </summary>
		Update = 2, 
		/// <summary>
		/// Удаление объектов из БД.
		/// </summary>
		Delete = 3
	}
}
