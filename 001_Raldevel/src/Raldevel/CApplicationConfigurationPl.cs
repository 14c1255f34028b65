/*
 * Holds application settings (name, two flags, folders and two connection strings) as a singleton
 * created on first use and loaded from the executable's .config file. Values can come from
 * built-in defaults, from the base class's indexer and GetValue, or from a scan of the raw file
 * text. All three routes end by parsing data source, initial catalog and workstation id out of the
 * XPO connection string. Those keys and the connection strings are kept linked: setting a string
 * re-parses the keys, and setting a key rebuilds both strings. Save writes the values back as an
 * appSettings file, and ConnectionTest queries the database through the XPO string.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using DbObjects;
using DbCollection;
using BaseClasses;
using Settings;

namespace Raldevel
{
	public class CApplicationConfigurationPl : CApplicationConfiguration, ICloneable, IReadable, Settings.IPropertiesInfo
	{
		/// <summary>
		/// The config path is the executable path with ".config" appended; every load and save goes
		/// through it.
		/// </summary>
		public CApplicationConfigurationPl()
		{
			FullConfigFileName = Application.ExecutablePath + ".config";
		}

		private static CApplicationConfigurationPl Instance_;
		/// <summary>
		/// Created on first access and loaded at once through SetupFromFile; later reads return
		/// that same object.
		/// </summary>
		public static CApplicationConfigurationPl Instance
		{
			get
			{
				if(Instance_ == null)
				{
					Instance_ = new CApplicationConfigurationPl();
					Instance_.SetupFromFile();
				}
				return Instance_;
			}
		}

		/// <summary>
		/// The three key fields are assigned before the connection strings because both builders
		/// read them through their properties. The folders sit next to the config file.
		/// </summary>
		public void SetupFromDefault()
		{
			string _startup = Path.GetDirectoryName(FullConfigFileName);
			ApplicationName_ = "PLaNETa";
			DisplayConnectForm_ = false;
			AutoStopLogging_ = true;
			QueriesFolder_ = _startup + @"\Queries";
			ConnectionsFolder_ = _startup + @"\Connections";
			DataSource_ = @".";
			InitialCatalog_ = "PLaNETa";
			WorkstationId_ = @"";
			ConnectionString_ = ConnectionStringFromKeys;
			XpoConnectionString_ = XpoConnectionStringFromKeys;
		}

		/// <summary>
		/// The three keys are taken from the XPO connection string only, not from ConnectionString.
		/// </summary>
		public void SetupFromFile()
		{
			ApplicationName_ = ApplicationNameFromFile;
			DisplayConnectForm_ = DisplayConnectFormFromFile;
			AutoStopLogging_ = AutoStopLoggingFromFile;
			QueriesFolder_ = QueriesFolderFromFile;
			ConnectionsFolder_ = ConnectionsFolderFromFile;
			ConnectionString_ = ConnectionStringFromFile;
			XpoConnectionString_ = XpoConnectionStringFromFile;
			DataSource_ = SubConnectionString(XpoConnectionString, keys.DataSource);
			InitialCatalog_ = SubConnectionString(XpoConnectionString, keys.InitialCatalog);
			WorkstationId_ = SubConnectionString(XpoConnectionString, keys.WorkstationId);
		}

		/// <summary>
		/// Starts from defaults and overrides only the keys found in the raw file text, so a
		/// missing or unreadable file leaves the defaults in place. A flag value that bool.Parse
		/// rejects throws out of this method.
		/// </summary>
		public void SetupFromStream()
		{
			SetupFromDefault();
			GetFromStreem(ref ApplicationName_, enm.ApplicationName);
			GetFromStreem(ref DisplayConnectForm_, enm.DisplayConnectForm);
			GetFromStreem(ref AutoStopLogging_, enm.AutoStopLogging);
			GetFromStreem(ref QueriesFolder_, enm.QueriesFolder);
			GetFromStreem(ref ConnectionsFolder_, enm.ConnectionsFolder);
			GetFromStreem(ref ConnectionString_, enm.ConnectionString);
			GetFromStreem(ref XpoConnectionString_, enm.XpoConnectionString);
			DataSource_ = SubConnectionString(XpoConnectionString, keys.DataSource);
			InitialCatalog_ = SubConnectionString(XpoConnectionString, keys.InitialCatalog);
			WorkstationId_ = SubConnectionString(XpoConnectionString, keys.WorkstationId);
		}

		private string ApplicationNameFromFile
		{
			get
			{
				return GetValue(enm.ApplicationName, "PLaNETa");
			}
		}

		/// <summary>
		/// True only when the stored text starts with t or T, so "True" and "t" give true and a
		/// missing value gives false.
		/// </summary>
		private bool DisplayConnectFormFromFile
		{
			get
			{
				bool _show = false;
				string _pair = this[enm.DisplayConnectForm];
				if(!string.IsNullOrEmpty(_pair))
					_show = _pair.ToLower()[0] == 't' ? true : false;
				return _show;
			}
		}

		/// <summary>
		/// Any non-empty value not starting with f or F gives true, while a missing or empty value
		/// gives false.
		/// </summary>
		private bool AutoStopLoggingFromFile
		{
			get
			{
				bool _stop = false;
				string _pair = this[enm.AutoStopLogging];
				if(!string.IsNullOrEmpty(_pair))
					_stop = _pair.ToLower()[0] == 'f' ? false : true;
				return _stop;
			}
		}

		private string QueriesFolderFromFile
		{
			get
			{
				string _queriesFolder = this[enm.QueriesFolder];
				if(string.IsNullOrEmpty(_queriesFolder))
					_queriesFolder = Application.StartupPath + @"\Queries";
				return _queriesFolder;
			}
		}

		private string ConnectionsFolderFromFile
		{
			get
			{
				string _connectionsFolder = this[enm.ConnectionsFolder];
				if(string.IsNullOrEmpty(_connectionsFolder))
					_connectionsFolder = Application.StartupPath + @"\Connections";
				return _connectionsFolder;
			}
		}

		private string ConnectionStringFromFile
		{
			get
			{
				return GetValue(enm.ConnectionString, "<null>");
			}
		}

		private string XpoConnectionStringFromFile
		{
			get
			{
				return this[enm.XpoConnectionString];
			}
		}

		/// <summary>
		/// Builds an OLE DB string with Windows integrated security from the current key values;
		/// every other part is fixed text.
		/// </summary>
		private string ConnectionStringFromKeys
		{
			get
			{
				string _string = "";
				_string += @"Integrated Security=SSPI;";
				_string += @"Packet Size=4096;";
				_string += @"Data Source=" + DataSource + @";";
				_string += @"Tag with column collation when possible=False;";
				_string += @"Initial Catalog=" + InitialCatalog + @";";
				_string += @"Use Procedure for Prepare=1;";
				_string += @"Auto Translate=True;";
				_string += @"Persist Security Info=False;";
				_string += @"Provider='SQLOLEDB';";
				_string += @"Use Encryption for Data=False";

				return _string;
			}
		}

		/// <summary>
		/// Builds the XPO string from the three keys alone, so any other settings a loaded string
		/// held are dropped when it is rebuilt.
		/// </summary>
		private string XpoConnectionStringFromKeys
		{
			get
			{
				string _string = "";
				_string += @"workstation id=" + WorkstationId + @";";
				_string += @"packet size=4096;";
				_string += @"integrated security=SSPI;";
				_string += @"data source=" + DataSource + @";";
				_string += @"persist security info=False;";			
				_string += @"initial catalog=" + InitialCatalog;

				return _string;
			}
		}

		/// <summary>
		/// Returns the text after "key=" up to the next ';' or the end, with its original casing.
		/// In "Data Source=.;Initial Catalog=X", the key "data source" is found at 0, the value
		/// starts at 0 + 11 + 1 = 12, and ';' at 13 gives ".". A missing key or a null string gives
		/// "".
		/// </summary>
		private string SubConnectionString(string connection, string key)
		{
			string lowConnection = (connection ?? "").ToLower();
			string lowKey = key.ToLower();
			string value = "";

			int startIndex = lowConnection.IndexOf(lowKey);
			if(startIndex >= 0)
			{
				// The +1 skips the '=' after the key. The case-insensitive search matches the key
				// text anywhere in the string, not only at the start of a pair.
				int endIndex = startIndex + lowKey.Length + 1;
				int _endIndex = lowConnection.IndexOf(';', endIndex);
				if(_endIndex < 0)
					_endIndex = lowConnection.Length;
				value = connection.Substring(endIndex, _endIndex - endIndex);
			}
			return value;
		}

		private void GetFromStreem(ref string value, string key)
		{
			string _value = GetFromStreem(key);
			if(_value != null)
				value = _value;
		}

		private void GetFromStreem(ref bool value, string key)
		{
			string _value = GetFromStreem(key);
			if(_value != null)
				value = bool.Parse(_value);
		}

		/// <summary>
		/// Reads the whole file on each call and finds the key's entry without XML parsing.
		/// </summary>
		private string GetFromStreem(string key)
		{
			string value = null;

			// Any exception, such as a missing file, is caught and leaves value null, so the ref
			// overloads keep the caller's current value.
			try
			{
				StreamReader sr = new StreamReader(FullConfigFileName);
				string stream = sr.ReadToEnd();
				sr.Close();
				string lowKey = key.ToLower();
				string lowStream = stream.ToLower();

				// The match is case-insensitive and takes the first value=" after the key. The
				// value is then cut from the original text so its casing is kept.
				int endKeyIndex = lowStream.IndexOf("key=\"" + lowKey + "\"");
				if(endKeyIndex >= 0)
				{
					int startVelueIndex = lowStream.IndexOf("value=\"", endKeyIndex);
					if(startVelueIndex >= 0)
					{
						int endVelueIndex = startVelueIndex + "value=\"".Length;
						int _endVelueIndex = lowStream.IndexOf('"', endVelueIndex);
						if(_endVelueIndex >= 0)
							value = stream.Substring(endVelueIndex, _endVelueIndex - endVelueIndex);
					}
				}
			}
			catch{}

			return value;
		}

		private string ApplicationName_;
		public string ApplicationName
		{
			get
			{
				return ApplicationName_;
			}
			set
			{
				ApplicationName_ = value;
			}
		}

		private bool DisplayConnectForm_;
		public bool DisplayConnectForm
		{
			get
			{
				return DisplayConnectForm_;
			}
			set
			{
				DisplayConnectForm_ = value;
			}
		}

		private bool AutoStopLogging_;
		public bool AutoStopLogging
		{
			get
			{
				return AutoStopLogging_;
			}
			set
			{
				AutoStopLogging_ = value;
			}
		}
		
		private string QueriesFolder_;
		public string QueriesFolder
		{
			get
			{
				return QueriesFolder_;
			}
			set
			{
				QueriesFolder_ = value;
			}
		}

		private string ConnectionsFolder_;
		public string ConnectionsFolder
		{
			get
			{
				return ConnectionsFolder_;
			}
			set
			{
				ConnectionsFolder_ = value;
			}
		}

		private string ConnectionString_;
		public string ConnectionString
		{
			get
			{
				return ConnectionString_;
			}
			// An unchanged value does nothing. A new one re-parses the three keys from it but
			// leaves XpoConnectionString as it was.
			set
			{
				if(ConnectionString_ != value)
				{
					ConnectionString_ = value;
					DataSource_ = SubConnectionString(value, keys.DataSource);
					InitialCatalog_ = SubConnectionString(value, keys.InitialCatalog);
					WorkstationId_ = SubConnectionString(value, keys.WorkstationId);
				}
			}
		}

		private string XpoConnectionString_;
		public string XpoConnectionString
		{
			get
			{
				return XpoConnectionString_;
			}
			// Same as ConnectionString's setter, except that ConnectionString is left as it was.
			set
			{
				if(XpoConnectionString_ != value)
				{
					XpoConnectionString_ = value;
					DataSource_ = SubConnectionString(value, keys.DataSource);
					InitialCatalog_ = SubConnectionString(value, keys.InitialCatalog);
					WorkstationId_ = SubConnectionString(value, keys.WorkstationId);
				}
			}
		}

		/// <summary>
		/// Lowercase key fragments that SubConnectionString searches for.
		/// </summary>
		public class keys
		{
			public static string DataSource = "data source";
			public static string InitialCatalog = "initial catalog";
			public static string WorkstationId = "workstation id";
		}

		private string DataSource_;
		public string DataSource
		{
			get
			{
				return DataSource_;
			}
			// Changing any of the three keys rebuilds both connection strings from all three,
			// replacing their previous text.
			set
			{
				if(DataSource_ != value)
				{
					DataSource_ = value;
					ConnectionString_ = ConnectionStringFromKeys;
					XpoConnectionString_ = XpoConnectionStringFromKeys;
				}
			}
		}

		private string InitialCatalog_;
		public string InitialCatalog
		{
			get
			{
				return InitialCatalog_;
			}
			set
			{
				if(InitialCatalog_ != value)
				{
					InitialCatalog_ = value;
					ConnectionString_ = ConnectionStringFromKeys;
					XpoConnectionString_ = XpoConnectionStringFromKeys;
				}
			}
		}

		private string WorkstationId_;
		public string WorkstationId
		{
			get
			{
				return WorkstationId_;
			}
			set
			{
				if(WorkstationId_ != value)
				{
					WorkstationId_ = value;
					ConnectionString_ = ConnectionStringFromKeys;
					XpoConnectionString_ = XpoConnectionStringFromKeys;
				}
			}
		}

		/// <summary>
		/// Setting names as they appear in the config file; the XPO string is stored under
		/// "XPO.ConnectionString".
		/// </summary>
		public class enm
		{
			public static string ApplicationName = "ApplicationName";
			public static string DisplayConnectForm = "DisplayConnectForm";
			public static string AutoStopLogging = "AutoStopLogging";
			public static string QueriesFolder = "QueriesFolder";
			public static string ConnectionsFolder = "ConnectionsFolder";
			public static string ConnectionString = "ConnectionString";
			public static string XpoConnectionString = "XPO.ConnectionString";
		}

		private string FullConfigFileName_;
		public string FullConfigFileName
		{
			get
			{
				return FullConfigFileName_;
			}
			set
			{
				FullConfigFileName_ = value;
			}
		}

		public bool ConfigFileIs
		{
			get
			{
				bool result = File.Exists(FullConfigFileName);
				return result;
			}
		}

		/// <summary>
		/// ListDictionary keeps insertion order, so Save writes the entries in this order.
		/// ConnectionString is not among them, so a saved file has no entry for it.
		/// </summary>
		public IDictionary Dictionary
		{
			get
			{
				ListDictionary dictionary = new ListDictionary();
				dictionary.Add(enm.ApplicationName, ApplicationName);
				dictionary.Add(enm.DisplayConnectForm, DisplayConnectForm.ToString());
				dictionary.Add(enm.AutoStopLogging, AutoStopLogging.ToString());
				dictionary.Add(enm.QueriesFolder, QueriesFolder);
				dictionary.Add(enm.ConnectionsFolder, ConnectionsFolder);
				dictionary.Add(enm.XpoConnectionString, XpoConnectionString);
				return dictionary;
			}
		}

		/// <summary>
		/// Overwrites the whole file with one appSettings block. The values are written as they
		/// are.
		/// </summary>
		public void Save()
		{
			StreamWriter stream = new StreamWriter(FullConfigFileName);

			stream.WriteLine(
				"<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n" +
				"<configuration>\r\n" +
				"  <appSettings>");

			IDictionary dictionary = Dictionary;
			foreach(string key in dictionary.Keys)
				stream.WriteLine(
					"    <add key=\"" + key + "\"" + " " + 
					"value=\"" + (string)dictionary[key] + "\"" + "/>");
			
			stream.WriteLine(
				"  </appSettings>\r\n" +
				"</configuration>");
			
			stream.Close();
		}

		/// <summary>
		/// Success means the query on the Version table ran without an exception; the returned
		/// value is not checked. On failure, the exception is handed back and the result is false.
		/// </summary>
		public bool ConnectionTest(out Exception exception)
		{
			try
			{
				CDatabaseXpo dataBase = new CDatabaseXpo();
				dataBase.ConnectionString = XpoConnectionString;
				IDbConnection connection = dataBase.Connection;
				IDbCommand command = connection.CreateCommand();
				command.CommandText = "SELECT Number FROM Version";
				object res = command.ExecuteScalar();
				exception = null;
				return true;
			}
			catch(Exception ex)
			{
				exception = ex;
				return false;
			}
		}

		public bool ConnectionTest()
		{
			Exception exception;
			bool result = ConnectionTest(out exception);
			return result;
		}

		/// <summary>
		/// Only the XPO connection string is compared; the other settings can differ and still
		/// count as equal.
		/// </summary>
		public bool CriticalEquals(CApplicationConfigurationPl pair)
		{
			bool equal = XpoConnectionString == pair.XpoConnectionString;
			return equal;
		}

		public object Clone()
		{
			return Functions.Clone(this);
		}

		public void Read(object obj)
		{
			Functions.Read(this, obj);
		}

		// PropertiesInfo

		public CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				CPropertyInfoCollection collection = new CPropertyInfoCollection();

				collection.Add("ApplicationName", "Application Name", "", "Main", typeof(string), false);
				collection.Add("DisplayConnectForm", "Display Connect Form", "", "Main", typeof(bool), false);
				collection.Add("AutoStopLogging", "Auto Stop Logging", "", "Main", typeof(bool), true);
				// Database entries are appended after the main ones, each added as a CMemberInfo.
				foreach(Settings.CPropertyInfo knowledge in DatabasePropertiesInfo.Collection)
					collection.Add((CMemberInfo)knowledge);

				return collection;
			}
		}

		public CPropertyInfoCollection DatabasePropertiesInfo
		{
			get
			{
				CPropertyInfoCollection collection = new CPropertyInfoCollection();
				collection.Add("WorkstationId", "Workstation Id", "", "Database Connection", typeof(string), true);
				collection.Add("DataSource", "Data Source", "", "Database Connection", typeof(string), true);
				collection.Add("InitialCatalog", "Initial Catalog", "", "Database Connection", typeof(string), true);
				collection.Add("XpoConnectionString", "XPO Connection String", "", "Database Connection", typeof(string), true);
				return collection;
			}
		}
	}
}
