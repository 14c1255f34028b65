/*
 * Stores the link between a market object and an Excel range as four flat persisted strings plus
 * an owned universal key, and rebuilds a CMarketObjectExcelLink from them on demand. The
 * MarketObjectExcelLink setter splits an incoming link into those parts. The getter reverses this
 * by fetching the market object through App.Db.MarketService with the stored key. Every read
 * builds new objects, so edits to a returned link are kept only if it is assigned back.
 */
using DevExpress.Xpo;
using ExcelLink;

namespace Raldevel.MarketData
{
	[DefaultMembersPersistence(DefaultMembersPersistence.PersistentProperties)]
	[Persistent("MarketObjectExcelLinks")]
	public class CPersistentMarketObjectExcelLink : DbCollection.CXpoObject
	{
		[Persistent("WorkbookPath"), Size(300)]
		private string WorkbookPath_ = null;
		[Persistent("WorkbookName"), Size(100)]
		private string WorkbookName_ = null;
		[Persistent("WorksheetName"), Size(100)]
		private string WorksheetName_ = null;
		[Persistent("AddressA1"), Size(100)]
		private string AddressA1_ = null;
		
		/// <summary>
		/// Aggregated, so the key record is owned by this link. The setter updates it in place
		/// rather than replacing it.
		/// </summary>
		[Persistent("MarketUniversalKeyId"), Aggregated]
		private CMarketUniversalKey MarketUniversalKey_ = null;

		public CPersistentMarketObjectExcelLink()
			: base()
		{}

		public CPersistentMarketObjectExcelLink(CMarketObjectExcelLink marketObjectExcelLink)
			: this()
		{
			this.MarketObjectExcelLink = marketObjectExcelLink;
		}

		public CPersistentMarketObjectExcelLink(Session session)
			: base(session)
		{}

		public CMarketObjectExcelLink MarketObjectExcelLink
		{
			get
			{
				// If there is no key, or the service returns no object for it, the link is built
				// without a market object.
				CMarketObjectKey key = this.MarketUniversalKey != null ? this.MarketUniversalKey.MarketObjectKey : null;
				
				CMarketObject marketObject = key != null ? App.Db.MarketService.GetMarketObject(key) : null;
				CMarketObjectExcelLink marketObjectExcelLink = marketObject != null 
						? new CMarketObjectExcelLink(marketObject) : new CMarketObjectExcelLink();
				// The Excel link is rebuilt only when AddressA1 is non-empty; a stored path,
				// workbook or sheet without an address yields no ExcelLink.
				if(!string.IsNullOrEmpty(this.AddressA1))
					marketObjectExcelLink.ExcelLink = new CExcelLink(this.WorkbookPath, this.WorkbookName, this.WorksheetName, this.AddressA1, false);
				return marketObjectExcelLink;
			}
			set
			{
				// When value.ExcelLink is null, the false branch assigns "" to the property and
				// the outer assignment then stores that same "". The net result is an empty string
				// in each of the four fields. value itself must be non-null.
				this.WorkbookPath = value.ExcelLink != null ? value.ExcelLink.WorkbookPath : this.WorkbookPath = "";
				this.WorkbookName = value.ExcelLink != null ? value.ExcelLink.WorkbookName : this.WorkbookName = "";
				this.WorksheetName = value.ExcelLink != null ? value.ExcelLink.WorksheetName : this.WorksheetName = "";
				this.AddressA1 = value.ExcelLink != null ? value.ExcelLink.AddressA1 : this.AddressA1 = "";
		
				// A null market object clears the key. Otherwise the existing key object is reused
				// so the aggregated record keeps its identity.
				if(value.MarketObject == null)
					this.MarketUniversalKey = null;
				else if(this.MarketUniversalKey == null)
					this.MarketUniversalKey = new CMarketUniversalKey(value.MarketObject.Key);
				else
					this.MarketUniversalKey.MarketObjectKey = value.MarketObject.Key;
			}
		}

		public string WorkbookPath
		{
			get
			{
				return this.WorkbookPath_;
			}

			set
			{
				this.WorkbookPath_ = value;
			}
		}

		public string WorkbookName
		{
			get
			{
				return this.WorkbookName_;
			}

			set
			{
				this.WorkbookName_ = value;
			}
		}

		public string WorksheetName
		{
			get
			{
				return this.WorksheetName_;
			}

			set
			{
				this.WorksheetName_ = value;
			}
		}

		public string AddressA1
		{
			get
			{
				return this.AddressA1_;
			}

			set
			{
				this.AddressA1_ = value;
			}
		}

		public CMarketUniversalKey MarketUniversalKey
		{
			get
			{
				return this.MarketUniversalKey_;
			}

			set
			{
				this.MarketUniversalKey_ = value;
			}
		}
	}
}
