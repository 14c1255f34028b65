/*
 * Static helpers shared across the program: reflection-based copying and cloning of IReadable
 * objects, filtering, inverting and searching untyped collections and dictionaries, minimum and
 * maximum over doubles and dates, picking a single list element, rendering collections as text,
 * clamping dates for SQL and a wildcard name filter. Clone and Read work as a pair: Clone builds
 * an empty instance and lets it read from the source. Property get and set calls are passed on to
 * the CReflectionFunctions singleton. No method keeps state between calls.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;


namespace BaseClasses
{
	public class Functions
	{
		public static CReflectionFunctions ReflectionFunctions
		{
			get
			{
				return CReflectionFunctions.Instance;
			}
		}

		/// <summary>
		/// Returns null when the runtime type of obj has no public parameterless constructor. The
		/// new instance has the same type as obj, so its own Read does the copying, and how deep
		/// the copy goes depends on that Read.
		/// </summary>
		public static object Clone(IReadable obj)
		{
			object cloneObject = null;
			Type objType = obj.GetType();
			ConstructorInfo constructor = objType.GetConstructor(Type.EmptyTypes);

			if (constructor != null)
			{
				cloneObject = constructor.Invoke(null); 

				IReadable readableObject = cloneObject as IReadable;
				if(readableObject != null)
					readableObject.Read(obj);
			}

			return cloneObject;
		}

		/// <summary>
		/// Copies the instance fields of rhs's runtime type into lhs, so lhs must have the same
		/// type or a subtype. The loop walks the base chain up to object because GetFields on a
		/// type does not return private fields declared in its base types. Any exception on a field
		/// is swallowed and only that field is skipped.
		/// </summary>
		public static void Read(object lhs, object rhs)
		{
			Type type = rhs.GetType();

			ArrayList Fields = new ArrayList();

			while(type != typeof(object))
			{
				FieldInfo[] finfos = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);

				Fields.AddRange(finfos);
				type = type.BaseType;
			}

			FieldInfo[] fieldInfos = (FieldInfo[])Fields.ToArray(typeof(FieldInfo));

			foreach(FieldInfo fi in fieldInfos)
			{
				try
				{
					object rhsValue = fi.GetValue(rhs);
					object lhsValue = fi.GetValue(lhs);

					// When the source value is IReadable and lhs already holds an object there,
					// that object reads in place and lhs keeps its own sub-object. Otherwise the
					// value is assigned, so reference-type fields end up shared between lhs and
					// rhs.
					if(rhsValue is IReadable && lhsValue != null)
					{
						((IReadable)lhsValue).Read(rhsValue);
					}
					else fi.SetValue(lhs,rhsValue);

				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Matches the exact runtime type only, so instances of subclasses are left out. A null
		/// element throws at GetType.
		/// </summary>
		public static ArrayList FilterCollection(IEnumerable lst,Type Type)
		{
			ArrayList filteredCollection = new ArrayList();

			foreach(object obj in lst)
				if(obj.GetType() == Type)
					filteredCollection.Add(obj);

			return filteredCollection;
		}

		/// <summary>
		/// The result has the same runtime type as dic and is built with its parameterless
		/// constructor. Each value becomes a key, so a value that appears twice makes Add reject
		/// the second entry.
		/// </summary>
		public static IDictionary InvertDictionary(IDictionary dic)
		{
			IDictionary invDic;

			Type objType = dic.GetType();
			ConstructorInfo constructor = objType.GetConstructor(Type.EmptyTypes);

			invDic = (IDictionary)constructor.Invoke(new object [] { });

			foreach(DictionaryEntry entry in dic)
				invDic.Add(entry.Value,entry.Key);
			
			return invDic;
		}

		/// <summary>
		/// Linear scan that returns the key of the first entry in enumeration order whose value
		/// equals item, or null if none does. A null value in the dictionary throws because Equals
		/// is called on it.
		/// </summary>
		public static object GetObjectKey(IDictionary dictionary, object item)
		{
			object key = null;

			foreach(DictionaryEntry entry in dictionary)
				if(entry.Value.Equals(item))
				{
					key = entry.Key;
					break;
				}

			return key;
		}

		/// <summary>
		/// An IList input is returned as the same instance, so changes made through the result also
		/// reach the input. Any other collection is copied.
		/// </summary>
		public static IList GetList(ICollection collection)
		{
			IList l;

			if(collection is IList)
				l = (IList)collection;
			else
				l = new ArrayList(collection);

			return l;
		}

		/// <summary>
		/// Always sorts a copy, using the elements' own IComparable. Elements that cannot be
		/// compared with each other make Sort throw.
		/// </summary>
		public static IList GetSortedList(ICollection collection)
		{
			ArrayList l = new ArrayList(collection);
			l.Sort();

			return l;
		}

		/// <summary>
		/// Order-sensitive, element-by-element Equals. Different counts give false and two empty
		/// collections give true. A null element in rhs throws.
		/// </summary>
		public static bool AreCollectionsExactlyEqual(ICollection rhs, ICollection lhs)
		{
			bool areCollectionsExactlyEqual = false;

			if(rhs.Count == lhs.Count)
			{
				IEnumerator rhsE = rhs.GetEnumerator();
				IEnumerator lhsE = lhs.GetEnumerator();

				areCollectionsExactlyEqual = true;

				while (rhsE.MoveNext() && lhsE.MoveNext())
				{
					object rhsV = rhsE.Current;
					object lhsV = lhsE.Current;

					bool isEqual = rhsV.Equals(lhsV);

					if(isEqual == false)
					{
						areCollectionsExactlyEqual = false;
						break;
					}
				}
			}

			return areCollectionsExactlyEqual;
		}

		/// <summary>
		/// An empty collection gives NaN. NaN elements never compare below the running minimum, so
		/// {NaN, 3, 1} gives 1.
		/// </summary>
		public static double GetMinimumCollectionValue(System.Collections.Generic.ICollection<double> collection)
		{
			double min = double.NaN;

			if(collection.Count != 0)
			{
				min = double.PositiveInfinity;

				foreach(double d in collection)
					if((double)d < min)
						min = (double)d;
			}
			return min;
		}

		public static double GetMaximumCollectionValue(System.Collections.Generic.ICollection<double> collection)
		{
			double max = double.NaN;

			if(collection.Count != 0)
			{
				max = double.NegativeInfinity;

				foreach(double d in collection)
					if((double)d > max)
						max = (double)d;
			}
			return max;
		}

		/// <summary>
		/// The DateTime overloads have no NaN. An empty collection gives DateTime.MaxValue here and
		/// DateTime.MinValue in the maximum version.
		/// </summary>
		public static DateTime GetMinimumCollectionValue(System.Collections.Generic.ICollection<DateTime> collection)
		{
			DateTime min = DateTime.MaxValue;

			foreach(DateTime d in collection)
				if(d < min)
					min = d;

			return min;
		}

		public static DateTime GetMaximumCollectionValue(System.Collections.Generic.ICollection<DateTime> collection)
		{
			DateTime max = DateTime.MinValue;

			foreach(DateTime d in collection)
			{
				if(d > max)
					max = d;
			}
			return max;
		}

		/// <summary>
		/// One element returns that element. None returns default(T) or throws with the given text.
		/// More than one throws or returns the first, so three matches with the throw flag off
		/// return list[0].
		/// </summary>
		public static T GetOneElementFromCollection<T>(System.Collections.Generic.IList<T> list,  bool throwExceptionIfNotFound, string exceptionTextIfNotFound,  bool throwExceptionIfMoreThanOneObjectFound,  string exceptionTextIfMoreThanOneObjectFound)
		{
			T returnedObject;

			returnedObject = default(T);

			if(list.Count == 1)
				returnedObject = list[0];
			else if(list.Count == 0)
			{
				if(throwExceptionIfNotFound == true)
					throw new ApplicationException(exceptionTextIfNotFound);
			}
			else if(list.Count > 1)
			{
				if(throwExceptionIfMoreThanOneObjectFound == true)
					throw new ApplicationException(exceptionTextIfMoreThanOneObjectFound);

				returnedObject = list[0];
			}

			return returnedObject;
		}

		public static int GetEnumerableCount(IEnumerable collection)
		{
			int count;

			count = 0;

			foreach(object obj in collection)
			{
				count++;
			}

			return count;
		}

		public static void SetPropertyValue(string property, object obj, object val)
		{
			CReflectionFunctions.Instance.SetPropertyValue(property,obj,val);
		}

		public static object GetPropertyValue(string property, object obj)
		{
			return CReflectionFunctions.Instance.GetPropertyValue(property,obj);
		}

		public static void SetPropertyValue(PropertyInfo pi, object obj, object value)
		{
			CReflectionFunctions.Instance.SetPropertyValue(pi,obj,value);
		}

		/// <summary>
		/// Example: {a,b,c,d,e} with a maximum of 3 and ", " gives "a, b, c, ...". The MoveNext
		/// after the loop detects an element that was not printed. A maximum of 0 on a non-empty
		/// collection gives ", ...".
		/// </summary>
		public static string GetCollectionString(ICollection collection, int maximumCount, string separator)
		{
			string retVal = "";
			
			IEnumerator E = collection.GetEnumerator();
			for(int i = 0;i < maximumCount && E.MoveNext();i++)
			{
				object entryValue = E.Current;
				string str = entryValue.ToString();
				retVal += ((i>0)?separator:"") + str ;
			}
			
			if(E.MoveNext())  
				retVal += separator + "...";


			return retVal;
		}

		public static string GetCollectionString(ICollection collection, int maximumCount)
		{
			string collString =  GetCollectionString(collection, maximumCount, ", ");
		
			return collString;
		}

		public static string GetCollectionString(ICollection collection)
		{
			string collString =  GetCollectionString(collection, 3, ", ");
			return collString;
		}

		/// <summary>
		/// Puts a space before every uppercase letter: "StrikePrice" becomes " Strike Price" with a
		/// leading space, and "IBM" becomes " I B M".
		/// </summary>
		public static string CreatePropertyNameToDisplay(string propertyName)
		{
			string str= "";

			foreach(char c in propertyName)
			{
				if(Char.IsUpper(c))
					str +=" ";

				str += c;
			}

			return str;

		}


		/// <summary>
		/// Clamps the year to the SQL Server datetime range starting at 1753. The clamped date is
		/// rebuilt from year, month and day, so its time of day is lost.
		/// </summary>
		public static DateTime GetValidSqlDate(DateTime date)
		{
			if(date.Year < 1753)
				date = new DateTime(1753,date.Month,date.Day);
			else if(date.Year > 9999)
				date = new DateTime(9999,date.Month,date.Day);

			return date;
		}

		/// <summary>
		/// Case-insensitive wildcard match: both sides are lowercased and * becomes \w*. A \b is
		/// appended unless the pattern ends with *. The match is not anchored at the start, so "ab"
		/// matches "ab" and "cab" but not "abc". Other regex metacharacters in format keep their
		/// regex meaning.
		/// </summary>
		public static ICollection CheckFormat(ICollection objects, string format)
		{ 
			format = format.ToLower();
			string regExpr = format.Replace("*","\\w*");
			if(!regExpr.EndsWith("*"))
			{
				regExpr += "\\b";
			}

			Regex r = new Regex(regExpr);

			ArrayList assetSecurityNames = new ArrayList();

			foreach(object o in objects)
			{
				string securityName = o.ToString().ToLower();

				if(r.IsMatch(securityName))
				{
					assetSecurityNames.Add(o); 
				}
			}

			return assetSecurityNames;
		}
	}
}
