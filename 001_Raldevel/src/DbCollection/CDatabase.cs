using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

using DraroVel;
using BaseClasses;

namespace DbCollection
{
	/// <summary>
	/// Save/load from/to database.
	/// </summary>
	public class CDatabase
	{
		/// <summary>
		/// Instance_ is protected so a subclass can install itself as the singleton before the
		/// getter creates a plain CDatabase.
		/// </summary>
		protected static CDatabase Instance_ = null;
		#region Instance

		protected CDatabase()
		{
		}
		public static CDatabase Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CDatabase();
				return Instance_;
			}
		}
		#endregion

		/// <summary>
		/// Начать транзакцию, context must be an objectspace or collection.
		/// </summary>
		public virtual void BeginTransaction(object context)
		{
		}
		/// <summary>
		/// Завершить транзакцию, context must be an objectspace or collection.
		/// </summary>
		public virtual void CommitTransaction(object context)
		{
		}
		/// <summary>
		/// Отменить транзакцию, context must be an objectspace or collection.
		/// </summary>
		public virtual void RollbackTransaction(object context)
		{
		}
		public virtual void RunTransaction(object context, CMethod method)
		{
			try
			{
				// Begin sits inside the try, so a failure there also leads to RollbackTransaction.
				// The bare throw keeps the original exception. In this base class all three steps
				// do nothing.
				BeginTransaction(context);

				method.Invoke();

				CommitTransaction(context);
			}
			catch
			{
				RollbackTransaction(context);
				throw;
			}
		}
	}
}
