/*
 * Groups import links under a persisted name and description and pulls market data through all of
 * them in one call. Import walks the Links collection in its item order and appends whatever each
 * link returns for the given date range and dataset into a single list. Validation reads a
 * constraint table that is built on first use and then shared by every instance through a static
 * field. Sorting and display both go through ToString, which returns Name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpo;
using BaseClasses;
using DevExpress.Xpo.DB;
using Settings;
using DraroVel.Validation;
using DbCollection;


namespace Raldevel.MarketData
{
	[DefaultMembersPersistence(DefaultMembersPersistence.PersistentProperties)]
	[Persistent("MarketDataImportBlocks")]
	public class CMarketDataImportBlock : CXpoObject, IComparable, Settings.IPropertiesInfo, IValidation
	{
		[Persistent("Name"), Size(50)]
		private string Name_ = null;
		[Persistent("Description"), Size(50)]
		private string Description_ = null;
		/// <summary>
		/// Built lazily by the Links getter when null. XPO's Aggregated attribute makes the linked
		/// objects owned by this block, so they are saved and deleted along with it.
		/// </summary>
		[Persistent("LinksId"), Aggregated]
		private CXpoMultiCollection Links_ = null;
		/// <summary>
		/// Static, so one table serves all instances; it stays null until the first read of
		/// Constraints fills it.
		/// </summary>
		private static System.Collections.Specialized.ListDictionary Constraints_ = null;


		public CMarketDataImportBlock()
		{
			// Only this constructor sets Name to an empty string; the session constructor leaves
			// the field null until XPO loads it.
			this.Name = "";
		}


		public CMarketDataImportBlock(Session session)
			: base(session)
		{
		}

		public string Name
		{
			get
			{
				return this.Name_;
			}

			set
			{
				this.Name_ = value;
			}
		}

		public string Description
		{
			get
			{
				return this.Description_;
			}

			set
			{
				this.Description_ = value;
			}
		}

		public CXpoMultiCollection Links
		{
			get
			{
				if (this.Links_ == null)
					this.Links_ = new CXpoMultiCollection();
				return this.Links_;
			}
		}

		/// <summary>
		/// The foreach casts each ItemList entry to CMarketDataImportLink, so any other item type
		/// throws InvalidCastException. With no links the result is an empty list, never null.
		/// </summary>
		public List<CMarketObject> Import(DateTime dateFrom, DateTime dateTill, DbObjects.CDataset dataset)
		{
			List<CMarketObject> list = new List<CMarketObject>();
			foreach(CMarketDataImportLink l in this.Links.ItemList)
			    list.AddRange(l.Import(dateFrom, dateTill, dataset));
			return list;
		}

		public override string ToString()
		{
			return this.Name;
		}


		/// <summary>
		/// Compares the ToString texts, so two blocks order by Name with string comparison rules.
		/// </summary>
		public int CompareTo(object obj)
		{
			return this.ToString().CompareTo(obj.ToString());
		}

		public CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				CPropertyInfoCollection coll = new CPropertyInfoCollection(typeof(CMarketDataImportBlock));

				coll.Add("Name", "Name", "", "Main", typeof(string), true);
				coll.Add("Description", "Description", "", "Main", typeof(string), true);

				return coll;
			}
		}

		public CValidationResults Validate()
		{
			return CValidationResults.Validate(this.Constraints, this);
		}

		public bool IsValid
		{
			get
			{
				// Runs Validate again on every read; nothing is cached.
				return this.Validate().IsValid;
			}
		}

		public System.Collections.IDictionary Constraints
		{
			get
			{
				if (CMarketDataImportBlock.Constraints_ == null)
				{
					CMarketDataImportBlock.Constraints_ = new System.Collections.Specialized.ListDictionary();

					// The single rule, under key 1, compares the Name property with an empty
					// string using the NotEqual operator.
					CMarketDataImportBlock.Constraints_.Add(1, new CConstraintComparer("Name", (object)"", enmOperators.NotEqual));
				}
				return CMarketDataImportBlock.Constraints_;
			}
		}
	}
}
