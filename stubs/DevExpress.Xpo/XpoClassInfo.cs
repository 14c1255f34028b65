// Stand-in for DevExpress XPO (DevExpress.Xpo.dll): the reflection side of the object store.
// Which members of a persistent class are stored, its key, its associations, how a member
// path ("Key.AssetId", "ObjectId", "Stock") is read, how values are compared, and how values
// are written to and read from the store's XML records. Written from the callers in
// 001_Raldevel/src; internal to this assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace DevExpress.Xpo
{
	/// <summary>
	/// Compares objects by reference. Persistent classes override Equals (CXpoObject compares
	/// ObjectId) without GetHashCode, so every object-keyed table here uses this.
	/// </summary>
	internal sealed class ReferenceComparer : IEqualityComparer<object>
	{
		public static readonly ReferenceComparer Instance = new ReferenceComparer();
		public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
		public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
	}

	/// <summary>
	/// A reference to a stored object as it is kept in a record: its concrete type and key.
	/// </summary>
	internal sealed class XpoRef
	{
		public readonly Type Type;
		public readonly object Key;
		public XpoRef(Type type, object key) { Type = type; Key = key; }
	}

	/// <summary>
	/// One stored member (field or property) of a persistent class.
	/// </summary>
	internal sealed class XpoMember
	{
		public readonly MemberInfo Member;
		public readonly Type MemberType;
		/// <summary>Name in the records: declaring class and member name.</summary>
		public readonly string Id;
		public readonly bool IsKey;
		public readonly bool AutoGenerate;
		public readonly bool Aggregated;
		public readonly string AssociationName;
		public readonly bool CanWrite;

		public XpoMember(MemberInfo member)
		{
			Member = member;
			FieldInfo f = member as FieldInfo;
			PropertyInfo p = member as PropertyInfo;
			MemberType = f != null ? f.FieldType : p.PropertyType;
			CanWrite = f != null ? !f.IsInitOnly : p.GetSetMethod(true) != null;
			Id = member.DeclaringType.Name + "." + member.Name;
			KeyAttribute key = (KeyAttribute)Attribute.GetCustomAttribute(member, typeof(KeyAttribute), true);
			IsKey = key != null;
			AutoGenerate = key != null && key.AutoGenerate;
			Aggregated = Attribute.IsDefined(member, typeof(AggregatedAttribute), true);
			AssociationAttribute assoc = (AssociationAttribute)Attribute.GetCustomAttribute(member, typeof(AssociationAttribute), true);
			AssociationName = assoc != null ? assoc.Name : null;
		}

		public object GetValue(object obj)
		{
			FieldInfo f = Member as FieldInfo;
			if (f != null) return f.GetValue(obj);
			return ((PropertyInfo)Member).GetValue(obj, null);
		}

		public void SetValue(object obj, object value)
		{
			FieldInfo f = Member as FieldInfo;
			if (f != null) f.SetValue(obj, value);
			else ((PropertyInfo)Member).SetValue(obj, value, null);
		}
	}

	/// <summary>
	/// An association collection property ([Association(name, elementType)] on an XPCollection).
	/// </summary>
	internal sealed class XpoAssociation
	{
		public readonly string PropertyName;
		public readonly string Name;
		public readonly Type ElementType;
		public readonly bool Aggregated;

		public XpoAssociation(PropertyInfo property, AssociationAttribute attribute)
		{
			PropertyName = property.Name;
			Name = attribute.Name;
			ElementType = attribute.ElementType ?? typeof(object);
			Aggregated = Attribute.IsDefined(property, typeof(AggregatedAttribute), true);
		}
	}

	/// <summary>
	/// What the store knows of one persistent class.
	/// Stored members: every field or property marked [Persistent], [Key] or [Association]
	/// (a reference), and, when the declaring class's DefaultMembersPersistence is OnlyDeclared,
	/// OnlyFields or Used or the class has none, also its public writable fields. Public
	/// properties are stored only when marked. Never stored: [NonPersistent], [PersistentAlias]
	/// properties, XPCollection properties, static and const members, and members whose type can
	/// not be written (not a simple value, struct, byte[] or persistent class).
	/// </summary>
	internal sealed class XpoClassInfo
	{
		private static readonly Dictionary<Type, XpoClassInfo> Cache_ = new Dictionary<Type, XpoClassInfo>();
		private static readonly ConditionalWeakTable<object, StrongBox<int>> HiddenKeys_ = new ConditionalWeakTable<object, StrongBox<int>>();

		public readonly Type Type;
		public readonly XpoMember KeyMember;
		/// <summary>The class whose key the objects share: keys are unique below it.</summary>
		public readonly Type KeyRoot;
		public readonly List<XpoMember> Members = new List<XpoMember>();
		public readonly Dictionary<string, XpoAssociation> Collections = new Dictionary<string, XpoAssociation>();
		private readonly Dictionary<string, XpoMember> MembersByName_ = new Dictionary<string, XpoMember>();
		private readonly Dictionary<string, bool> RecordPaths_ = new Dictionary<string, bool>();

		public static XpoClassInfo Get(Type type)
		{
			lock (Cache_)
			{
				XpoClassInfo info;
				if (!Cache_.TryGetValue(type, out info))
				{
					info = new XpoClassInfo(type);
					Cache_.Add(type, info);
				}
				return info;
			}
		}

		private static bool IsBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(XPBaseObject) || t == typeof(XPLiteObject) || t == typeof(ValueType);
		}

		private XpoClassInfo(Type type)
		{
			Type = type;
			Type root = type;
			for (Type t = type; !IsBase(t); t = t.BaseType)
			{
				root = t;
				DefaultMembersPersistenceAttribute dmp = (DefaultMembersPersistenceAttribute)Attribute.GetCustomAttribute(t, typeof(DefaultMembersPersistenceAttribute), true);
				bool publicFields = dmp == null || dmp.Persistence == DefaultMembersPersistence.OnlyDeclared
					|| dmp.Persistence == DefaultMembersPersistence.OnlyFields || dmp.Persistence == DefaultMembersPersistence.Used;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.Name.IndexOf('<') >= 0 || f.IsLiteral || Attribute.IsDefined(f, typeof(NonPersistentAttribute))) continue;
					bool marked = IsMarked(f);
					if (!marked && !(publicFields && f.IsPublic && !f.IsInitOnly)) continue;
					if (!IsStorable(f.FieldType, 0)) continue;
					AddMember(new XpoMember(f));
				}
				foreach (PropertyInfo p in t.GetProperties(flags))
				{
					if (p.GetIndexParameters().Length > 0 || p.GetGetMethod(true) == null) continue;
					AssociationAttribute assoc = (AssociationAttribute)Attribute.GetCustomAttribute(p, typeof(AssociationAttribute), true);
					if (typeof(XPCollection).IsAssignableFrom(p.PropertyType))
					{
						if (assoc != null && !Collections.ContainsKey(p.Name)) Collections.Add(p.Name, new XpoAssociation(p, assoc));
						continue;
					}
					if (Attribute.IsDefined(p, typeof(NonPersistentAttribute)) || Attribute.IsDefined(p, typeof(PersistentAliasAttribute))) continue;
					if (!IsMarked(p) || !IsStorable(p.PropertyType, 0)) continue;
					AddMember(new XpoMember(p));
				}
			}
			foreach (XpoMember m in Members)
				if (m.IsKey && KeyMember == null) KeyMember = m;
			KeyRoot = KeyMember != null ? KeyMember.Member.DeclaringType : root;
		}

		private static bool IsMarked(MemberInfo m)
		{
			return Attribute.IsDefined(m, typeof(PersistentAttribute), true) || Attribute.IsDefined(m, typeof(KeyAttribute), true)
				|| Attribute.IsDefined(m, typeof(AssociationAttribute), true);
		}

		private void AddMember(XpoMember m)
		{
			Members.Add(m);
			if (!MembersByName_.ContainsKey(m.Member.Name)) MembersByName_.Add(m.Member.Name, m);
		}

		#region Persistent types and keys
		/// <summary>
		/// A class is persistent when it derives from XPBaseObject or carries [Persistent] or a [Key]
		/// member (CTrade, CFuturesPrice are plain classes).
		/// </summary>
		private static readonly Dictionary<Type, bool> Persistent_ = new Dictionary<Type, bool>();

		public static bool IsPersistentType(Type t)
		{
			if (t == null) return false;
			lock (Persistent_)
			{
				bool result;
				if (!Persistent_.TryGetValue(t, out result))
				{
					result = FindIsPersistentType(t);
					Persistent_.Add(t, result);
				}
				return result;
			}
		}

		private static bool FindIsPersistentType(Type t)
		{
			if (!t.IsClass || t == typeof(string) || t.IsArray || t == typeof(object)) return false;
			if (typeof(XPBaseObject).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || typeof(XPCollection).IsAssignableFrom(t)) return false;
			if (Attribute.IsDefined(t, typeof(PersistentAttribute), true)) return true;
			for (Type b = t; !IsBase(b); b = b.BaseType)
				foreach (MemberInfo m in b.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((m is FieldInfo || m is PropertyInfo) && Attribute.IsDefined(m, typeof(KeyAttribute), true)) return true;
			return false;
		}

		public static bool IsPersistentObject(object o)
		{
			return o != null && IsPersistentType(o.GetType());
		}

		private static bool IsSimple(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
				|| t == typeof(TimeSpan) || t == typeof(Guid) || t == typeof(byte[]);
		}

		public static bool IsStorable(Type t, int depth)
		{
			if (depth > 8) return false;
			Type n = Nullable.GetUnderlyingType(t);
			if (n != null) t = n;
			if (IsSimple(t) || t == typeof(object)) return true;
			if (t.IsValueType) return true;
			return IsPersistentType(t);
		}

		/// <summary>The key of obj, or null when it has none yet (an int key of 0).</summary>
		public object GetKey(object obj)
		{
			if (KeyMember == null)
			{
				StrongBox<int> box;
				return HiddenKeys_.TryGetValue(obj, out box) ? (object)box.Value : null;
			}
			object key = KeyMember.GetValue(obj);
			if (key == null || (key is int && (int)key == 0) || (key is long && (long)key == 0)) return null;
			return key;
		}

		public void SetKey(object obj, object key)
		{
			if (KeyMember == null)
			{
				HiddenKeys_.Remove(obj);
				if (key != null) HiddenKeys_.Add(obj, new StrongBox<int>((int)key));
				return;
			}
			if (key == null) key = KeyMember.MemberType.IsValueType ? Activator.CreateInstance(KeyMember.MemberType) : null;
			else if (key.GetType() != KeyMember.MemberType && key is IConvertible && KeyMember.MemberType.IsPrimitive)
				key = Convert.ChangeType(key, KeyMember.MemberType, CultureInfo.InvariantCulture);
			KeyMember.SetValue(obj, key);
		}

		/// <summary>True when the store generates the key (an int [Key(true)] or no key member).</summary>
		public bool GeneratesKey
		{
			get { return KeyMember == null || (KeyMember.AutoGenerate && (KeyMember.MemberType == typeof(int) || KeyMember.MemberType == typeof(long))); }
		}

		public Type KeyType { get { return KeyMember != null ? KeyMember.MemberType : typeof(int); } }
		#endregion

		#region Member lookup and paths
		/// <summary>
		/// The stored member a criteria name refers to: the member itself, or the target of a
		/// [PersistentAlias] property of that name.
		/// </summary>
		public XpoMember FindStoredMember(string name)
		{
			XpoMember m;
			if (MembersByName_.TryGetValue(name, out m)) return m;
			string alias = AliasOf(Type, name);
			if (alias != null && MembersByName_.TryGetValue(alias, out m)) return m;
			return null;
		}

		/// <summary>The stored reference member that is the one end of the association.</summary>
		public XpoMember BackReference(string associationName)
		{
			foreach (XpoMember m in Members)
				if (m.AssociationName == associationName && !m.MemberType.IsValueType) return m;
			return null;
		}

		/// <summary>
		/// True when the path can be read from a record without building the object: its first
		/// part is a stored member and the rest goes into a struct value.
		/// </summary>
		public bool CanReadFromRecord(string path)
		{
			lock (RecordPaths_)
			{
				bool can;
				if (!RecordPaths_.TryGetValue(path, out can))
				{
					string[] parts = path.Split('.');
					XpoMember m = FindStoredMember(parts[0]);
					can = m != null && (parts.Length == 1 || (m.MemberType.IsValueType && !IsSimple(m.MemberType)));
					RecordPaths_.Add(path, can);
				}
				return can;
			}
		}

		private static string AliasOf(Type type, string name)
		{
			PropertyInfo p = FindProperty(type, name);
			if (p == null) return null;
			PersistentAliasAttribute a = (PersistentAliasAttribute)Attribute.GetCustomAttribute(p, typeof(PersistentAliasAttribute), true);
			return a != null ? a.AliasExpression : null;
		}

		private static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (p != null && p.GetIndexParameters().Length == 0) return p;
			}
			return null;
		}

		private static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}

		/// <summary>
		/// Reads a dotted member path on an object: a property ([PersistentAlias] properties are read
		/// through their target) or a field; a null part gives null.
		/// </summary>
		public static object GetPathValue(object obj, string path)
		{
			return GetPathValue(obj, path.Split('.'), 0);
		}

		public static object GetPathValue(object obj, string[] parts, int start)
		{
			object current = obj;
			for (int i = start; i < parts.Length && current != null; i++)
				current = GetMemberValue(current, parts[i], 0);
			return current;
		}

		private static object GetMemberValue(object obj, string name, int depth)
		{
			Type type = obj.GetType();
			PropertyInfo p = FindProperty(type, name);
			if (p != null)
			{
				PersistentAliasAttribute a = (PersistentAliasAttribute)Attribute.GetCustomAttribute(p, typeof(PersistentAliasAttribute), true);
				if (a != null && depth < 4 && IsMemberPath(a.AliasExpression))
					return GetPathValue(obj, a.AliasExpression.Trim('[', ']').Split('.'), 0);
				return p.GetValue(obj, null);
			}
			FieldInfo f = FindField(type, name);
			if (f != null) return f.GetValue(obj);
			throw new InvalidOperationException(string.Format("Property '{0}' does not exist in '{1}'.", name, type.FullName));
		}

		private static bool IsMemberPath(string expression)
		{
			if (string.IsNullOrEmpty(expression)) return false;
			foreach (char c in expression.Trim('[', ']'))
				if (!(char.IsLetterOrDigit(c) || c == '_' || c == '.')) return false;
			return true;
		}
		#endregion

		#region Comparing values
		/// <summary>
		/// Persistent objects (or stored references) are compared by key root and key, so a
		/// reference equals the object it points to; a persistent object compared with a plain
		/// value compares its key. Numbers compare by value whatever their type.
		/// </summary>
		public static bool ValuesEqual(object a, object b)
		{
			if (a == null || b == null) return a == null && b == null;
			if (ReferenceEquals(a, b)) return true;
			bool pa = a is XpoRef || IsPersistentObject(a), pb = b is XpoRef || IsPersistentObject(b);
			if (pa || pb)
			{
				Type ra, rb; object ka, kb;
				KeyOf(a, out ra, out ka);
				KeyOf(b, out rb, out kb);
				if (pa && pb) return ra == rb && ka != null && ka.Equals(kb);
				return pa ? ValuesEqual(ka, b) : ValuesEqual(a, kb);
			}
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a, CultureInfo.InvariantCulture) == Convert.ToDecimal(b, CultureInfo.InvariantCulture);
			if (a is string && b is string) return string.Equals((string)a, (string)b, StringComparison.Ordinal);
			return a.Equals(b);
		}

		/// <summary>Orders two values; null when they can not be ordered.</summary>
		public static int? CompareValues(object a, object b)
		{
			if (a == null || b == null) return null;
			if (a is XpoRef || IsPersistentObject(a)) { Type r; KeyOf(a, out r, out a); }
			if (b is XpoRef || IsPersistentObject(b)) { Type r; KeyOf(b, out r, out b); }
			if (a == null || b == null) return null;
			if (IsNumber(a) && IsNumber(b))
			{
				if (a is double || a is float || b is double || b is float)
					return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
				return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
			}
			if (a is string && b is string) return string.CompareOrdinal((string)a, (string)b);
			IComparable ca = a as IComparable;
			if (ca != null && a.GetType() == b.GetType()) return ca.CompareTo(b);
			return null;
		}

		private static bool IsNumber(object o)
		{
			if (o is Enum) return true;
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
				case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
			}
			return false;
		}

		private static void KeyOf(object o, out Type root, out object key)
		{
			XpoRef r = o as XpoRef;
			if (r != null) { root = Get(r.Type).KeyRoot; key = r.Key; return; }
			XpoClassInfo info = Get(o.GetType());
			root = info.KeyRoot;
			key = info.GetKey(o);
		}
		#endregion

		#region XML values
		public static string TypeName(Type t)
		{
			return t.FullName + ", " + t.Assembly.GetName().Name;
		}

		private static readonly Dictionary<string, Type> Types_ = new Dictionary<string, Type>();

		/// <summary>Finds a type written by TypeName, also among the assemblies already loaded.</summary>
		public static Type ResolveType(string name)
		{
			lock (Types_)
			{
				Type t;
				if (Types_.TryGetValue(name, out t)) return t;
				try { t = Type.GetType(name, false); } catch { t = null; }
				if (t == null)
				{
					string fullName = name.Split(',')[0].Trim();
					foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					{
						try { t = a.GetType(fullName, false); } catch { t = null; }
						if (t != null) break;
					}
				}
				if (t != null) Types_.Add(name, t);
				return t;
			}
		}

		/// <summary>
		/// Writes value into element e: null as null="1", a type other than the declared one as
		/// t="...", a persistent object as &lt;R t="type"&gt;&lt;K&gt;key&lt;/K&gt;&lt;/R&gt;, a struct as one
		/// &lt;F n="field"&gt; per field, anything else as invariant text.
		/// </summary>
		public static void WriteValue(XElement e, Type declared, object value)
		{
			if (value == null) { e.SetAttributeValue("null", "1"); return; }
			Type t = value.GetType();
			Type d = Nullable.GetUnderlyingType(declared) ?? declared;
			if (IsPersistentType(t))
			{
				XpoClassInfo info = Get(t);
				object key = info.GetKey(value);
				if (key == null) { e.SetAttributeValue("null", "1"); return; }
				XElement r = new XElement("R", new XAttribute("t", TypeName(t)));
				XElement k = new XElement("K");
				WriteValue(k, info.KeyType, key);
				r.Add(k);
				e.Add(r);
				return;
			}
			if (t != d) e.SetAttributeValue("t", TypeName(t));
			if (t == typeof(string))
			{
				string s = (string)value;
				if (IsXmlText(s)) e.Value = s;
				else { e.SetAttributeValue("b64", "1"); e.Value = Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
			}
			else if (t == typeof(byte[])) e.Value = Convert.ToBase64String((byte[])value);
			else if (t == typeof(DateTime)) e.Value = ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			else if (t == typeof(TimeSpan)) e.Value = ((TimeSpan)value).Ticks.ToString(CultureInfo.InvariantCulture);
			else if (t == typeof(double)) e.Value = ((double)value).ToString("R", CultureInfo.InvariantCulture);
			else if (t == typeof(float)) e.Value = ((float)value).ToString("R", CultureInfo.InvariantCulture);
			else if (t == typeof(char)) e.Value = ((int)(char)value).ToString(CultureInfo.InvariantCulture);
			else if (t.IsEnum) e.Value = Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			else if (t == typeof(Guid)) e.Value = ((Guid)value).ToString("D");
			else if (t.IsPrimitive || t == typeof(decimal)) e.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
			else if (t.IsValueType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					XElement fe = new XElement("F", new XAttribute("n", f.Name));
					try { WriteValue(fe, f.FieldType, f.GetValue(value)); }
					catch (NotSupportedException) { continue; }
					e.Add(fe);
				}
			}
			else throw new NotSupportedException("The XPO stand-in can not store a value of type " + t.FullName + ".");
		}

		private static bool IsXmlText(string s)
		{
			foreach (char c in s)
				if (c < 0x20 && c != '\t' && c != '\n' && c != '\r' || c == 0xFFFE || c == 0xFFFF) return false;
			return s.IndexOf('\r') < 0;
		}

		/// <summary>
		/// Reads what WriteValue wrote. A stored reference is given to resolve (null keeps it as an
		/// XpoRef); a type that no longer resolves gives null.
		/// </summary>
		public static object ReadValue(XElement e, Type declared, Func<XpoRef, object> resolve)
		{
			if ((string)e.Attribute("null") == "1") return null;
			XElement r = e.Element("R");
			if (r != null)
			{
				Type rt = ResolveType((string)r.Attribute("t"));
				if (rt == null) return null;
				XElement k = r.Element("K");
				object key = ReadValue(k, Get(rt).KeyType, null);
				XpoRef xr = new XpoRef(rt, key);
				return resolve != null ? resolve(xr) : xr;
			}
			Type t = Nullable.GetUnderlyingType(declared) ?? declared;
			string tn = (string)e.Attribute("t");
			if (tn != null) { t = ResolveType(tn); if (t == null) return null; }
			string s = e.Value;
			if (t == typeof(string)) return (string)e.Attribute("b64") == "1" ? Encoding.UTF8.GetString(Convert.FromBase64String(s)) : s;
			if (t == typeof(byte[])) return Convert.FromBase64String(s);
			if (t == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (t == typeof(TimeSpan)) return new TimeSpan(long.Parse(s, CultureInfo.InvariantCulture));
			if (t == typeof(char)) return (char)int.Parse(s, CultureInfo.InvariantCulture);
			if (t.IsEnum) return Enum.ToObject(t, long.Parse(s, CultureInfo.InvariantCulture));
			if (t == typeof(Guid)) return new Guid(s);
			if (t == typeof(bool)) return bool.Parse(s);
			if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			if (t.IsValueType)
			{
				object v = Activator.CreateInstance(t);
				foreach (XElement fe in e.Elements("F"))
				{
					FieldInfo f = t.GetField((string)fe.Attribute("n"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null) continue;
					object fv = ReadValue(fe, f.FieldType, resolve);
					if (fv is XpoRef) continue;
					try { f.SetValue(v, fv); } catch (ArgumentException) { }
				}
				return v;
			}
			return null;
		}
		#endregion

		#region Creating objects
		/// <summary>
		/// Makes an object to load a record into: through its (Session) constructor when it has one,
		/// else through its parameterless constructor, else without a constructor.
		/// </summary>
		public static object CreateInstance(Type type, Session session)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			ConstructorInfo c = type.GetConstructor(flags, null, new Type[] { typeof(Session) }, null);
			if (c != null) return c.Invoke(new object[] { session });
			c = type.GetConstructor(flags, null, Type.EmptyTypes, null);
			object obj = c != null ? c.Invoke(null) : FormatterServices.GetUninitializedObject(type);
			XPBaseObject xpo = obj as XPBaseObject;
			if (xpo != null) xpo.SetSession(session);
			return obj;
		}
		#endregion
	}
}
