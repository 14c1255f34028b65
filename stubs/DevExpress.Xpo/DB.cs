// Stand-in for DevExpress XPO (DevExpress.Xpo.DB in DevExpress.Xpo.dll): the data store
// interface, the auto-create option, and the IDbConnection a data layer hands out. The stand-in
// keeps objects in its own store (XpoObjectStore.cs), so there is no SQL database: the
// connection opens and makes commands, but running a command throws, and the caller's own
// error path reports it.
using System;
using System.Collections;
using System.Data;

namespace DevExpress.Xpo.DB
{
	/// <summary>Whether the database and its tables may be created; the stand-in's store file is created on the first save either way.</summary>
	public enum AutoCreateOption
	{
		DatabaseAndSchema,
		None
	}

	/// <summary>A store of persistent objects, got from XpoDefault.GetConnectionProvider.</summary>
	public interface IDataStore
	{
		AutoCreateOption AutoCreateOption { get; }
	}
}

namespace DevExpress.Xpo
{
	/// <summary>The connection of a data layer: there is no SQL database behind it.</summary>
	internal sealed class NoSqlDbConnection : IDbConnection
	{
		private readonly XpoObjectStore Store_;
		private ConnectionState State_ = ConnectionState.Closed;

		public NoSqlDbConnection(XpoObjectStore store) { Store_ = store; }

		internal XpoObjectStore Store { get { return Store_; } }

		public string ConnectionString { get { return Store_.ConnectionString; } set { } }
		public int ConnectionTimeout { get { return 0; } }
		public string Database { get { return Store_.FileName ?? ""; } }
		public ConnectionState State { get { return State_; } }
		public void Open() { State_ = ConnectionState.Open; }
		public void Close() { State_ = ConnectionState.Closed; }
		public void ChangeDatabase(string databaseName) { throw Fail("USE " + databaseName); }
		public IDbTransaction BeginTransaction() { throw Fail("BEGIN TRANSACTION"); }
		public IDbTransaction BeginTransaction(IsolationLevel il) { throw Fail("BEGIN TRANSACTION"); }
		public IDbCommand CreateCommand() { return new NoSqlDbCommand(this); }
		public void Dispose() { Close(); }

		internal Exception Fail(string commandText)
		{
			return new InvalidOperationException("There is no SQL database behind the XPO stand-in (its objects are kept in "
				+ (Store_.FileName ?? "memory") + "), so this command was not run: " + commandText);
		}
	}

	internal sealed class NoSqlDbCommand : IDbCommand
	{
		private NoSqlDbConnection Connection_;
		private readonly NoSqlParameterCollection Parameters_ = new NoSqlParameterCollection();

		public NoSqlDbCommand(NoSqlDbConnection connection) { Connection_ = connection; CommandType = CommandType.Text; }

		public string CommandText { get; set; }
		public int CommandTimeout { get; set; }
		public CommandType CommandType { get; set; }
		public IDbConnection Connection
		{
			get { return Connection_; }
			set { Connection_ = value as NoSqlDbConnection ?? Connection_; }
		}
		public IDataParameterCollection Parameters { get { return Parameters_; } }
		public IDbTransaction Transaction { get; set; }
		public UpdateRowSource UpdatedRowSource { get; set; }
		public void Cancel() { }
		public IDbDataParameter CreateParameter() { return new NoSqlParameter(); }
		public int ExecuteNonQuery() { throw Connection_.Fail(CommandText); }
		public IDataReader ExecuteReader() { throw Connection_.Fail(CommandText); }
		public IDataReader ExecuteReader(CommandBehavior behavior) { throw Connection_.Fail(CommandText); }
		public object ExecuteScalar() { throw Connection_.Fail(CommandText); }
		public void Prepare() { }
		public void Dispose() { }
	}

	internal sealed class NoSqlParameterCollection : ArrayList, IDataParameterCollection
	{
		public object this[string parameterName]
		{
			get { int i = IndexOf(parameterName); return i >= 0 ? this[i] : null; }
			set { int i = IndexOf(parameterName); if (i >= 0) this[i] = value; else Add(value); }
		}
		public bool Contains(string parameterName) { return IndexOf(parameterName) >= 0; }
		public int IndexOf(string parameterName)
		{
			for (int i = 0; i < Count; i++)
			{
				IDataParameter p = this[i] as IDataParameter;
				if (p != null && p.ParameterName == parameterName) return i;
			}
			return -1;
		}
		public void RemoveAt(string parameterName) { int i = IndexOf(parameterName); if (i >= 0) RemoveAt(i); }
	}

	internal sealed class NoSqlParameter : IDbDataParameter
	{
		public DbType DbType { get; set; }
		public ParameterDirection Direction { get; set; }
		public bool IsNullable { get { return true; } }
		public string ParameterName { get; set; }
		public string SourceColumn { get; set; }
		public DataRowVersion SourceVersion { get; set; }
		public object Value { get; set; }
		public byte Precision { get; set; }
		public byte Scale { get; set; }
		public int Size { get; set; }
	}
}
