/*
 * Specializes the CDatabase singleton for XPO: the static constructor replaces the base Instance_
 * with a CDatabaseXpo, so CDatabase.Instance returns this subclass once the type is initialized.
 * Sessions wrap one of two lazily cached data layers, both built on one cached IDataStore made
 * from the configured connection string and AutoCreateOption. Transaction calls resolve their
 * context to a Session, falling back to the default session. RunTransaction only runs the method
 * when that session is already in a transaction.
 */
using System;
using System.Data;
using System.Configuration;
using System.Reflection;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

using DraroVel;
using DraroVel.Validation;
using BaseClasses;

namespace DbCollection
{
	/// <summary>
	/// Save/load from/to database.
	/// </summary>
	public class CDatabaseXpo: CDatabase
	{
        /// <summary>
        /// Initialize this singleton in the static section of the source
        /// because the singleton pattern for .NET must be initialize explicity
        /// </summary>
        static CDatabaseXpo()
        {
            // Accessing any static member of CDatabaseXpo runs this first, which is why the cast
            // in Instance below succeeds.
            CDatabase.Instance_ = new CDatabaseXpo();
        }

        #region Instance

		public CDatabaseXpo()
		{
		}
		new public static CDatabaseXpo Instance
		{
			get
			{
				return (CDatabaseXpo)CDatabase.Instance;
			}
		}
		#endregion
		#region ConnectionString
		private string ConnectionString_ = "";

		/// <summary>
		/// Извлекается из .config (как для Xpo)
		/// </summary>
		public string ConnectionString
		{
		    get
			{
				if(string.IsNullOrEmpty(ConnectionString_)) 
				{
					// Read only while the cached value is null or empty, so an empty config entry
					// is re-read on every access.
					string cs = ConfigurationSettings.AppSettings["XPO.ConnectionString"];
					ConnectionString_ = cs;
				}
				return ConnectionString_;
			}
			set 
			{
				ConnectionString_ = value;
				// Dropping the cached store makes the next DataStore access build a new provider
				// from this value.
				DataStore_ = null;
			}
		}
		private AutoCreateOption AutoCreateOption_ = AutoCreateOption.None;
		public AutoCreateOption AutoCreateOption
		{
			get
			{
				return AutoCreateOption_;
			}
			set
			{
				AutoCreateOption_ = value;
				DataStore_ = null;
			}
		}
		#endregion
        #region UseThreadSafe
        /// <summary>
        /// Chooses which cached data layer NewSession wraps; DefaultSession keeps whichever layer
        /// was selected when it was first created.
        /// </summary>
        private bool UseThreadSafe_ = true;
        public bool UseThreadSafe
        {
            get
            {
                return UseThreadSafe_;
            }
            set
            {
                UseThreadSafe_ = value;
            }
        }
		#endregion
		#region DefaultSession
		private Session DefaultSession_;
		/// <summary>
		/// Default session for thie object
		/// </summary>
		public Session DefaultSession
		{
			get
			{
				if (DefaultSession_== null)
					DefaultSession_ = NewSession;
				return DefaultSession_;
			}
		}
		public Session NewSession
		{
			get
			{
				// Each access creates a fresh Session, while the data layer underneath is shared
				// and cached.
				Session result = new Session((UseThreadSafe ? ThreadSafeDataLayer : SimpleDataLayer));
				return result;
			}
		}
		#endregion		
		private IDataStore DataStore_;
		private IDataStore DataStore
		{
			get
			{
				if (DataStore_ == null)
				{
					string connectionString = ConnectionString;
					AutoCreateOption autoCreateOption = AutoCreateOption;
					// An empty connection string without schema creation is replaced by a fixed
					// non-empty literal before the provider is requested.
					if (string.IsNullOrEmpty(connectionString) && (autoCreateOption == DevExpress.Xpo.DB.AutoCreateOption.None))
						connectionString = "abracadabra";
					try
					{
						DataStore_ = XpoDefault.GetConnectionProvider(connectionString, autoCreateOption);
					}
					catch
					{
						// Leaving the field null on failure means the next access tries to connect
						// again instead of keeping a broken store.
						DataStore_ = null;
						throw;
					}
				}
				return DataStore_;
			}
		}        
		private IDataLayer ThreadSafeDataLayer_;
        private IDataLayer ThreadSafeDataLayer
        {
            get
            {
                if (ThreadSafeDataLayer_ == null && DataStore != null) ThreadSafeDataLayer_ = new ThreadSafeDataLayer(new ReflectionDictionary(), DataStore);
                return ThreadSafeDataLayer_;
            }
        }
        private IDataLayer SimpleDataLayer_;
		private IDataLayer SimpleDataLayer
		{
			get
			{
				if (SimpleDataLayer_ == null && DataStore != null)
					SimpleDataLayer_ = new SimpleDataLayer(DataStore);
				return SimpleDataLayer_;
			}
		}
		/// <summary>
		/// According .NET connection standard (it equals to IDbConnection.Connection),
		/// but null allowed.
		/// </summary>
        public IDbConnection Connection
        {
            get
            {
                // Always goes through the simple layer, creating it if needed even when sessions
                // use the thread-safe layer.
                return this.SimpleDataLayer.Connection;
            }
        }
		
		#region Overrides
		/// <summary>
		/// Начать транзакцию, context must be an session.
		/// </summary>
		public override void BeginTransaction(object context)
		{
			Session session = GetSession(context);
			session.BeginTransaction();
		}
		/// <summary>
		/// Завершить транзакцию, context must be an session.
		/// </summary>
		public override void CommitTransaction(object context)
		{
			Session session = GetSession(context);
			session.CommitTransaction();
		}
		/// <summary>
		/// Отменить транзакцию, context must be an session.
		/// </summary>
		public override void RollbackTransaction(object context)
		{
			Session session = GetSession(context);
			// Only rolls back an open transaction, so the base RunTransaction catch block calls no
			// rollback when BeginTransaction itself failed.
			if (session.InTransaction)
				session.RollbackTransaction();
		}
		public override void RunTransaction(object context, CMethod method)
		{
			Session session = GetSession(context);

			// Inside an outer transaction the method just joins it; commit or rollback is left to
			// whoever opened it, and exceptions pass straight through.
			if (session.InTransaction)
				method.Invoke();
			else
				base.RunTransaction(context, method);
		}
		#endregion
		/// <summary>
		/// Получает сессию из контекста, 
		/// 	если это сессия, то возвращает ее, иначе возвращает сессию по умолчанию.
		/// </summary>
		public Session GetSession(object context)
		{
			Session result = context as Session;
			if (result == null)
				result = DefaultSession;

			return result;
		}
		
		public void Save(IXPSimpleObject obj, Session session)
		{
			IXPSimpleObject objToSave = null;
			if (obj.Session == session)
				objToSave = obj;
			else if (obj is IReadable)
			{
				// Requires a public constructor taking a Session; the new instance of the same
				// type is then filled from the source by Read.
				ConstructorInfo constructorInfo = obj.GetType().GetConstructor(new Type[] { typeof(Session) });
				objToSave = (IXPSimpleObject)constructorInfo.Invoke(new object[] { session });
				((IReadable)objToSave).Read(obj);
			}

			
			if (objToSave == null)
				throw new UserException("Can not save this object to another database.");
			
			session.Save(objToSave);
		}
		public void Save(IXPSimpleObject obj)
		{
			Save(obj, this.DefaultSession);
		}
	}
}
