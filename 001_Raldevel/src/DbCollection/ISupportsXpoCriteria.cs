using DevExpress.Data.Filtering;

namespace DbCollection
{
	/// <summary>
	/// Описание ISupportsXpoCriteria.
	/// </summary>
	public interface ISupportsXpoCriteria
	{
		/// <summary>
		/// Builds the XPO filter that stands for this object.
		/// </summary>
		CriteriaOperator GetCriteriaOperator();
	}
}
