/*
 * Assigns random values to an object's fields through reflection. For each field a generator is
 * looked up first by field name among the manually added ones. If none is found and
 * UseDefaultGenerator is on, it is looked up by the field's exact type among int, double,
 * DateTime, string and bool. The seeded constructor gives every default generator the same seed.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace DraroVel.ObjectsComparer
{
	public class CRandomObjectSetter
	{
		ListDictionary ManualGenerators_ = new ListDictionary();
		ListDictionary DefaultGenerators_ = new ListDictionary();
		bool UseDefaultGenerator_ = true;
		BindingFlags Flags_ = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public CRandomObjectSetter()
		{
			DefaultGenerators_.Add(typeof(int), new CRandomValueGeneratorInt32());
			DefaultGenerators_.Add(typeof(double), new CRandomValueGeneratorDouble());
			DefaultGenerators_.Add(typeof(DateTime), new CRandomValueGeneratorDate());
			DefaultGenerators_.Add(typeof(string), new CRandomValueGeneratorString());
			DefaultGenerators_.Add(typeof(bool), new CRandomValueGeneratorBool());
		}

		public CRandomObjectSetter(int seed)
		{
			DefaultGenerators_.Add(typeof(int), new CRandomValueGeneratorInt32(seed));
			DefaultGenerators_.Add(typeof(double), new CRandomValueGeneratorDouble(seed));
			DefaultGenerators_.Add(typeof(DateTime), new CRandomValueGeneratorDate(seed));
			DefaultGenerators_.Add(typeof(string), new CRandomValueGeneratorString(seed));
			DefaultGenerators_.Add(typeof(bool), new CRandomValueGeneratorBool(seed));
		}

		public void SetObjectRandomly(object obj)
		{
			// Walks up through each base type, because private fields of a base class are returned
			// only when that class itself is queried.
			for (Type t = obj.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo[] fields = t.GetFields(Flags);

				for (int i = 0; i < fields.Length; i++)
				{
					FieldInfo field = fields[i];
					// The lookup is by name only, so fields with the same name in different
					// classes of the hierarchy share one manual generator.
					IRandomValueGenerator generator = (IRandomValueGenerator)ManualGenerators_[field.Name];
					// readonly fields are never written.
					if (!field.IsInitOnly)
					{
						try
						{
							if (generator != null)
							{
								field.SetValue(obj, generator.Next(), Flags, null, null);
							}
							else if (UseDefaultGenerator)
							{
								// The type must match exactly; a long or int? field finds no
								// default generator and keeps its value.
								generator = (IRandomValueGenerator)DefaultGenerators[field.FieldType];
								if (generator != null) field.SetValue(obj, generator.Next(), Flags,null,null);
							}
						}
						catch (Exception e)
						{
							// A failing field is reported and skipped; the remaining fields are
							// still set.
							DraroVel.CGui.Exception(e);
						}
					}
				}
			}
		}

		public void Add(string fieldName, IRandomValueGenerator randomValueGenarator)
		{
		 // Indexer assignment replaces any generator already registered for this name instead of
		 // throwing on a duplicate.
		 this.ManualGenerators_[fieldName] = randomValueGenarator;
		}

		public BindingFlags Flags
		{
			get
			{
				return Flags_;
			}
			set
			{
				Flags_ = value;
			}
		}

		public bool UseDefaultGenerator
		{
			get
			{
				return UseDefaultGenerator_;
			}
			set
			{
				UseDefaultGenerator_ = value;
			}
		}

		/// <summary>
		/// Both dictionary properties return copies, so changing the result does not alter the
		/// setter's tables.
		/// </summary>
		public IDictionary DefaultGenerators
		{
			get
			{
				ListDictionary dict = new ListDictionary();
				foreach (DictionaryEntry entry in DefaultGenerators_) dict.Add(entry.Key,entry.Value);
				return dict;
			}
		}

		public IDictionary ManualGenerators
		{
			get
			{
				ListDictionary dict = new ListDictionary();
				foreach (DictionaryEntry entry in ManualGenerators_) dict.Add(entry.Key,entry.Value);
				return dict;
			}
		}
	}
}
