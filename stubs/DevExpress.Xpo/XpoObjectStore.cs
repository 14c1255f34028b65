// Stand-in for DevExpress XPO (DevExpress.Xpo.dll): the object store behind every session.
// One store per file for the whole process; every session and data layer made on the same
// connection string shares it. Records are kept in memory as XML and the whole store is
// written back to its file after each commit (see Session.cs for the connection string).
//
// File format:
//   <XpoStore>
//     <Sequence root="Type, Assembly" last="12"/>          last generated key of a key root
//     <O t="Type, Assembly"><K>key</K><M n="Class.Member">value</M>...</O>
//   </XpoStore>
// Values: text in invariant culture (DateTime round-trip "o"), null="1" for null, a struct as
// <F n="field"> elements, a persistent object as <R t="Type, Assembly"><K>key</K></R>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Xpo.DB;

namespace DevExpress.Xpo
{
	/// <summary>One stored object: its class, key and values, and a version that changes on each save.</summary>
	internal sealed class XpoRecord
	{
		public readonly Type Type;
		public readonly object Key;
		public readonly XElement Data;
		public long Version;
		private Dictionary<string, XElement> Members_;

		public XpoRecord(Type type, object key, XElement data)
		{
			Type = type;
			Key = key;
			Data = data;
		}

		/// <summary>The element of a member, null when the record does not hold it.</summary>
		public XElement Member(string id)
		{
			Dictionary<string, XElement> members = Members_;
			if (members == null)
			{
				members = new Dictionary<string, XElement>();
				foreach (XElement e in Data.Elements("M"))
					members[(string)e.Attribute("n")] = e;
				Members_ = members;
			}
			XElement result;
			return members.TryGetValue(id, out result) ? result : null;
		}
	}

	/// <summary>A change handed to the store at commit: a record to write, or a key to delete.</summary>
	internal struct XpoStoreChange
	{
		public Type Root;
		public object Key;
		public XpoRecord Record;
	}

	internal sealed class XpoObjectStore : IDataStore
	{
		#region Stores of the process
		private static readonly Dictionary<string, XpoObjectStore> Stores_ = new Dictionary<string, XpoObjectStore>(StringComparer.OrdinalIgnoreCase);
		private static XpoObjectStore Default_;

		/// <summary>The store the connection string names; made and read from its file on first use.</summary>
		public static XpoObjectStore Get(string connectionString, AutoCreateOption autoCreateOption)
		{
			string file = FileFromConnectionString(connectionString);
			string id = file ?? ("memory:" + (connectionString ?? "").Trim());
			lock (Stores_)
			{
				XpoObjectStore store;
				if (!Stores_.TryGetValue(id, out store))
				{
					store = new XpoObjectStore(connectionString, file, autoCreateOption);
					Stores_.Add(id, store);
					if (Default_ == null) Default_ = store;
				}
				return store;
			}
		}

		/// <summary>The store of sessions made with no data layer or connection: the first one opened.</summary>
		public static XpoObjectStore Default
		{
			get
			{
				lock (Stores_)
				{
					if (Default_ == null) Default_ = Get("", AutoCreateOption.None);
					return Default_;
				}
			}
		}

		/// <summary>
		/// The file a connection string names: a plain path, or the Data Source (also File, FileName,
		/// AttachDbFilename) of a key=value string. Relative paths and |DataDirectory| are taken from
		/// the program's folder; a Data Source that is a folder (".") holds "Initial Catalog".xml.
		/// Null when the string names no file (an in-memory store).
		/// </summary>
		public static string FileFromConnectionString(string connectionString)
		{
			if (connectionString == null || connectionString.Trim().Length == 0) return null;
			string path = null, catalog = null;
			if (connectionString.IndexOf('=') < 0)
				path = connectionString.Trim().Trim('"', '\'');
			else
			{
				foreach (string part in connectionString.Split(';'))
				{
					int eq = part.IndexOf('=');
					if (eq <= 0) continue;
					string key = part.Substring(0, eq).Replace(" ", "").Trim().ToLowerInvariant();
					string value = part.Substring(eq + 1).Trim().Trim('"', '\'');
					if (path == null && (key == "datasource" || key == "file" || key == "filename" || key == "attachdbfilename")) path = value;
					else if (catalog == null && (key == "initialcatalog" || key == "database")) catalog = value;
				}
				if (string.IsNullOrEmpty(path)) return null;
			}
			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			path = path.Replace("|DataDirectory|", baseDir);
			if (Path.DirectorySeparatorChar == '/') path = path.Replace('\\', '/');
			if (!Path.IsPathRooted(path)) path = Path.Combine(baseDir, path);
			if (Directory.Exists(path)) path = Path.Combine(path, (string.IsNullOrEmpty(catalog) ? "Xpo" : catalog) + ".xml");
			return Path.GetFullPath(path);
		}
		#endregion

		private readonly object SyncRoot_ = new object();
		private readonly string ConnectionString_;
		private readonly string FileName_;
		private readonly AutoCreateOption AutoCreateOption_;
		private readonly Dictionary<Type, Dictionary<object, XpoRecord>> Tables_ = new Dictionary<Type, Dictionary<object, XpoRecord>>();
		private readonly List<XElement> Unresolved_ = new List<XElement>();
		private readonly Dictionary<string, long> Sequences_ = new Dictionary<string, long>();
		private readonly HashSet<Type> Scanned_ = new HashSet<Type>();
		private long Version_;

		private XpoObjectStore(string connectionString, string fileName, AutoCreateOption autoCreateOption)
		{
			ConnectionString_ = connectionString;
			FileName_ = fileName;
			AutoCreateOption_ = autoCreateOption;
			if (fileName != null && File.Exists(fileName)) Load();
		}

		public AutoCreateOption AutoCreateOption { get { return AutoCreateOption_; } }
		public string ConnectionString { get { return ConnectionString_; } }
		/// <summary>The file of the store; null for a store kept in memory only.</summary>
		public string FileName { get { return FileName_; } }

		#region Reading
		/// <summary>All records of the type and its subclasses, in key order.</summary>
		public List<XpoRecord> Select(Type type)
		{
			List<XpoRecord> result = new List<XpoRecord>();
			lock (SyncRoot_)
			{
				ResolvePending();
				foreach (KeyValuePair<Type, Dictionary<object, XpoRecord>> table in Tables_)
				{
					if (!type.IsAssignableFrom(table.Key) && !table.Key.IsAssignableFrom(type)) continue;
					int start = result.Count;
					foreach (XpoRecord r in table.Value.Values)
						if (type.IsAssignableFrom(r.Type)) result.Add(r);
					SortByKey(result, start);
				}
			}
			return result;
		}

		private static void SortByKey(List<XpoRecord> list, int start)
		{
			if (list.Count - start < 2) return;
			Type keyType = list[start].Key.GetType();
			if (!typeof(IComparable).IsAssignableFrom(keyType)) return;
			for (int i = start; i < list.Count; i++)
				if (list[i].Key.GetType() != keyType) return;
			list.Sort(start, list.Count - start, Comparer<XpoRecord>.Create((a, b) => ((IComparable)a.Key).CompareTo(b.Key)));
		}

		public XpoRecord Find(Type root, object key)
		{
			lock (SyncRoot_)
			{
				ResolvePending();
				Dictionary<object, XpoRecord> table;
				XpoRecord r;
				return Tables_.TryGetValue(root, out table) && table.TryGetValue(key, out r) ? r : null;
			}
		}

		/// <summary>The next free key of a key root (int or long).</summary>
		public object NextKey(Type root, Type keyType)
		{
			lock (SyncRoot_)
			{
				ResolvePending();
				string name = XpoClassInfo.TypeName(root);
				long last;
				Sequences_.TryGetValue(name, out last);
				Dictionary<object, XpoRecord> table;
				if (Scanned_.Add(root) && Tables_.TryGetValue(root, out table))
					foreach (object k in table.Keys)
						if ((k is int || k is long) && Convert.ToInt64(k) > last) last = Convert.ToInt64(k);
				last++;
				Sequences_[name] = last;
				return keyType == typeof(long) ? (object)last : (object)(int)last;
			}
		}
		#endregion

		#region Writing
		/// <summary>Applies the changes of one commit and writes the file.</summary>
		public void Commit(ICollection<XpoStoreChange> changes)
		{
			if (changes.Count == 0) return;
			lock (SyncRoot_)
			{
				foreach (XpoStoreChange c in changes)
				{
					Dictionary<object, XpoRecord> table;
					if (!Tables_.TryGetValue(c.Root, out table))
					{
						table = new Dictionary<object, XpoRecord>();
						Tables_.Add(c.Root, table);
					}
					if (c.Record == null) table.Remove(c.Key);
					else
					{
						c.Record.Version = ++Version_;
						table[c.Key] = c.Record;
						// An explicit key above the sequence moves the sequence on.
						string name = XpoClassInfo.TypeName(c.Root);
						long last;
						if ((c.Key is int || c.Key is long) && Sequences_.TryGetValue(name, out last) && Convert.ToInt64(c.Key) > last)
							Sequences_[name] = Convert.ToInt64(c.Key);
					}
				}
				WriteFile();
			}
		}

		private void WriteFile()
		{
			if (FileName_ == null) return;
			string dir = Path.GetDirectoryName(FileName_);
			if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
			string temp = FileName_ + ".tmp";
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter w = XmlWriter.Create(temp, settings))
			{
				w.WriteStartElement("XpoStore");
				foreach (KeyValuePair<string, long> s in Sequences_)
				{
					w.WriteStartElement("Sequence");
					w.WriteAttributeString("root", s.Key);
					w.WriteAttributeString("last", s.Value.ToString(CultureInfo.InvariantCulture));
					w.WriteEndElement();
				}
				foreach (Dictionary<object, XpoRecord> table in Tables_.Values)
				{
					List<XpoRecord> records = new List<XpoRecord>(table.Values);
					SortByKey(records, 0);
					foreach (XpoRecord r in records) r.Data.WriteTo(w);
				}
				foreach (XElement e in Unresolved_) e.WriteTo(w);
				w.WriteEndElement();
			}
			if (File.Exists(FileName_)) File.Delete(FileName_);
			File.Move(temp, FileName_);
		}

		private void Load()
		{
			XDocument doc = XDocument.Load(FileName_);
			foreach (XElement s in doc.Root.Elements("Sequence"))
				Sequences_[(string)s.Attribute("root")] = long.Parse((string)s.Attribute("last"), CultureInfo.InvariantCulture);
			foreach (XElement e in doc.Root.Elements("O"))
				if (!TryAdd(e)) Unresolved_.Add(e);
		}

		/// <summary>
		/// Records whose class can not be found yet (its assembly is not loaded) are kept as read and
		/// tried again before each read, so they are neither lost nor rewritten.
		/// </summary>
		private void ResolvePending()
		{
			for (int i = Unresolved_.Count - 1; i >= 0; i--)
				if (TryAdd(Unresolved_[i])) Unresolved_.RemoveAt(i);
		}

		private bool TryAdd(XElement e)
		{
			Type type = XpoClassInfo.ResolveType((string)e.Attribute("t"));
			if (type == null) return false;
			XpoClassInfo info = XpoClassInfo.Get(type);
			object key = XpoClassInfo.ReadValue(e.Element("K"), info.KeyType, null);
			if (key == null) return false;
			Dictionary<object, XpoRecord> table;
			if (!Tables_.TryGetValue(info.KeyRoot, out table))
			{
				table = new Dictionary<object, XpoRecord>();
				Tables_.Add(info.KeyRoot, table);
			}
			XpoRecord r = new XpoRecord(type, key, e);
			r.Version = ++Version_;
			table[key] = r;
			return true;
		}
		#endregion
	}
}
