/*
 * Supplies named SQL query texts from one of two sources, chosen by GetScriptsFromFiles. One
 * source is the .sql files in the Path directory, which defaults to a Queries folder beside the
 * executable. The other is a built-in name-to-query table created on first use. The indexer and
 * the name listings check the flag on every call, so changing it redirects later lookups. Only one
 * instance exists, reached through Instance, and fixed-name properties look their queries up
 * through the indexer.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace DbCollection
{
	/// <summary>
	/// Singletone helper class for stored queries.
	/// </summary>
	public class CSqlQueries
	{
		//------------------------------------constructor-----------------------
		private CSqlQueries() 
		{ 
			// The default directory is the Queries subfolder of the application startup directory;
			// callers may replace it through Path.
			Path = Application.StartupPath + "\\Queries"; // By default
		}
		//------------------------------------GetScriptsFromFiles-----------------------
		public bool GetScriptsFromFiles
		{
			get { return GetScriptsFromFiles_; }
			set { GetScriptsFromFiles_ = value; } 
		}
		private bool GetScriptsFromFiles_ = false;
		//------------------------------------Path-----------------------
		public string Path
		{
			get { return Path_; }
			set { Path_ = value; }
		}
		// path to directory with stored queries
		private string Path_;
		//------------------------------------Instance-----------------------
		// singleton instance
		private static CSqlQueries SqlQueries_;
		public static CSqlQueries Instance
		{
			get
			{
				// Created on first access and reused afterwards.
				if (SqlQueries_ == null) SqlQueries_ = new CSqlQueries();
				return SqlQueries_;
			}
		}
		//------------------------------------this[]-----------------------
		public string this[string name]
		{
			get
			{
				if (GetScriptsFromFiles) return GetScriptFromFile(name);
				return GetScriptFromDictionary(name);
			}
		}
		//------------------------------------GetNames-----------------------
		protected ICollection GetNames(bool withExtension)
		{
			// withExtension matters only in file mode; dictionary names never carry an extension.
			if (GetScriptsFromFiles) return GetNamesFromFile(withExtension);
			return GetNamesFromDictionary(withExtension);
		}
		//------------------------------------FileNames-----------------------
		public ICollection FileNames
		{ 
			get { return GetNames(true); }
		}
		//------------------------------------Names-----------------------
		public ICollection Names
		{
			get { return GetNames(false); }
		}
		//------------------------------------CreateDictionary-----------------------
		public IDictionary CreateDictionary()
		{
			Hashtable dictionary = new Hashtable();
			string name, script;
			// Names are taken without extension and each is looked up through the indexer. Any
			// name whose lookup throws is left out, so a missing or unreadable file simply yields
			// no entry.
			foreach(string fileName in Names)
			{
				try
				{
					name = fileName;
					script = this[name];
					dictionary.Add(name, script);
				}
				catch{} // no action
			}
			return dictionary;
		}
		//------------------------------------StringFor...-----------------------
		public string StringForDbCollectionTableProperty(string name)
		{
			string query = this[name];
			// The raw query text is wrapped in CTableOrSqlQuery, and that object's
			// StringForDbCollectionTableProperty form is returned.
			CTableOrSqlQuery tableOrSqlQuery = new CTableOrSqlQuery(query);
			string str = tableOrSqlQuery.StringForDbCollectionTableProperty;
			return str;
		}
		//------------------------------------Trades-----------------------
		public string Trades { get { return this["Trades"]; } }
		//------------------------------------Assets-----------------------
		public string Assets { get { return this["Assets"]; } }
		//------------------------------------Portfolios-----------------------
		public string Portfolios { get { return this["Portfolios"]; } }
		//------------------------------------Ctpts-----------------------
		public string Ctpts { get { return this["Ctpts"]; } }
		//------------------------------------Ratesets-----------------------
		public string Ratesets { get { return this["Ratesets"]; } }

		//------------------------Private stuff----------------------
		//--------GetScriptFromFile-------------------
		private string GetScriptFromFile(string name)
		{
			DirectoryInfo di = new DirectoryInfo(Path);
			// The name is used as a search pattern with ".sql" appended, and only the first
			// matching file is read, in full.
			FileInfo[] fis = di.GetFiles(name + ".sql");
			if (fis.Length == 0) 
				throw new FileNotFoundException("File " + name + ".sql not found.", name + ".sql");
			FileInfo fi = fis[0];
			StreamReader sr = fi.OpenText();
			string str = sr.ReadToEnd();
			sr.Close();
			return str;
		}
		//--------GetNamesFromFile----------------------
		private ICollection GetNamesFromFile(bool withExtension)
		{
			DirectoryInfo di = new DirectoryInfo(Path);
			FileInfo[] fis = di.GetFiles("*.sql");
			string[] names = new string[fis.Length];
			for (int i = 0; i < fis.Length; i++)
			{
				string name = fis[i].Name;
				// Drops the four characters of ".sql"; for example, "Trades.sql" becomes "Trades".
				if (!withExtension) name = name.Substring(0, name.Length - 4);
				names[i] = name;
			}
			return names;
		}
		//----------GetScriptFromDictionary------------
		private string GetScriptFromDictionary(string name)
		{
			// Unknown names throw ArgumentException rather than returning null.
			if (!ScriptsDictionary.Contains(name)) throw new ArgumentException("Invalid script name.");
			string script = (string)ScriptsDictionary[name];
			return script;
		}
		//---------------GetNamesFromDictionary-------------
		private ICollection GetNamesFromDictionary(bool withExtension)
		{
			// Ignore withExtension param.
			return ScriptsDictionary.Keys;
		}
		//----------Dictionary---------------------------
		private IDictionary ScriptsDictionary
		{
			get
			{
				if (ScriptsDictionary_ == null) 
				{
					// Filled once on first access and keyed by the same names the indexer takes.
					ScriptsDictionary_ = new Hashtable();
					ScriptsDictionary_.Add("Assets", "SELECT * FROM Assets");
					ScriptsDictionary_.Add("Ctpts", "SELECT * FROM Ctpts");
					ScriptsDictionary_.Add("Datasets", "SELECT * FROM Datasets");
					ScriptsDictionary_.Add("FxRates", "SELECT * FROM FxRates");
					ScriptsDictionary_.Add("MarginCalls", "SELECT * FROM MarginCalls");
					ScriptsDictionary_.Add("Percents", "SELECT * FROM Percents");
					ScriptsDictionary_.Add("Portfolios", "SELECT * FROM Portfolios");
					ScriptsDictionary_.Add("Prices", "SELECT * FROM Prices");
					ScriptsDictionary_.Add("Traders", "SELECT * FROM Traders");
					ScriptsDictionary_.Add("Trades", "SELECT * FROM Trades");
					// Selects distinct counterparty/asset pairs from trades whose expiry, value or
					// delivery date is today or later; GETDATE is the SQL Server current-time
					// function.
					ScriptsDictionary_.Add("UnitsVar", "SELECT DISTINCT CtptId, AssetId FROM Trades T WHERE T.DateExpiry >= GETDATE() OR T.DateValue >= GETDATE() OR T.DateDelivery >= GETDATE()");
					ScriptsDictionary_.Add("Volatilities", "SELECT * FROM Volatilities");
				}
				return ScriptsDictionary_;
			}
		}
		private IDictionary ScriptsDictionary_;
	}
}
