/*
 * Stores a market object key in flat form in the MarketUniversalKeys table: object type, first
 * key, second key, date, current flag and dataset. The MarketObjectKey setter splits a key into
 * these columns. Its getter rebuilds a key through the key factory on every read. Typed accessors
 * turn stored nulls into null objects and back.
 */
using System;
using DbObjects;
using DevExpress.Xpo;

namespace Raldevel.MarketData {
	[Persistent("MarketUniversalKeys")]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CMarketUniversalKey : DbCollection.CXpoObject, DbCollection.IPersistentInfo {
		[Persistent("MarketObjectType")]
		enmMarketObjectType MarketObjectType_;
		[Persistent("FirstKeyId")]
		DbCollection.CXpoObject FirstKey_;
		[Persistent("SecondKeyId")]
		DbCollection.CXpoObject SecondKey_;
		[Persistent("Date")]
		DateTime Date_;
		[Persistent("IsCurrent")]
		bool IsCurrent_;
		[Persistent("DatasetId")]
		CDataset Dataset_;

		public CMarketUniversalKey(CMarketObjectKey key) {
			MarketObjectKey = key;
		}

		public CMarketUniversalKey() {
			// With no key given, the parameterless constructor starts from a price key; the
			// Session constructor sets no key.
			MarketObjectKey = CMarketObjectKeyFactory.Instance.CreatePriceKey();
		}

		public CMarketUniversalKey(Session session) : base(session) { }

		public enmMarketObjectType MarketObjectType {
			get { return MarketObjectType_; }
			set { MarketObjectType_ = value; }
		}

		public DbCollection.CXpoObject FirstKey {
			get { return FirstKey_; }
			set { FirstKey_ = value; }
		}

		public DbCollection.CXpoObject SecondKey {
			get { return SecondKey_; }
			set { SecondKey_ = value; }
		}

		public DateTime Date {
			get { return Date_; }
			set { Date_ = value; }
		}

		public bool IsCurrent {
			get { return IsCurrent_; }
			set { IsCurrent_ = value; }
		}

		public CDataset Dataset {
			get { return Dataset_; }
			set { Dataset_ = value; }
		}

		public CMarketObjectKey MarketObjectKey {
			get {
				// A new key object is created on every read, with SecondKey cast to CCurrency.
				CMarketObjectKey result = CMarketObjectKeyFactory.Instance.CreateMarketObjectKey(
					MarketObjectType, FirstKey, (CCurrency)SecondKey, Date, IsCurrent, Dataset);
				return result;
			}
			set {
				MarketObjectType = value.MarketObjectType;
				// Futures prices keep their futures contract as the first key; every other type
				// keeps the asset.
				DbCollection.CXpoObject key1 = value.MarketObjectType != enmMarketObjectType.FuturesPrice ?
					(DbCollection.CXpoObject)value.Asset : (DbCollection.CXpoObject)((CFuturesPriceKey)value).FuturesContract;
				FirstKey = key1;
				SecondKey = value.PriceCurrency;
				Date = value.Date;
				IsCurrent = value.IsCurrent;
				// A key without a dataset is stored with the default dataset.
				Dataset = value.Dataset != null ? value.Dataset : CDefaultValues.Instance.DefaultDataset;
			}
		}

		public int AssetId {
			get { return Asset.Id; }
			set { Asset = App.Db.Caches.GetAsset(value); }
		}

		public CAsset Asset {
			// Any first key that isn't a CAsset, including a futures contract, reads as the null
			// asset; setting the null asset stores null.
			get { return FirstKey is CAsset ? (CAsset)FirstKey : CPlNullObjects.Instance.NullAsset; }
			set { FirstKey = value == CPlNullObjects.Instance.NullAsset ? null : value; }
		}

		public CFuturesContract FuturesContract {
			get { return FirstKey is CFuturesContract ? (CFuturesContract)FirstKey : CPlNullObjects.Instance.NullFuturesContract; }
			set { FirstKey = value == CPlNullObjects.Instance.NullFuturesContract ? null : value; }
		}

		public int PriceCurrencyId {
			get { return PriceCurrency.Id; }
			set { PriceCurrency = App.Db.Caches.GetCurrency(value); }
		}

		public CCurrency PriceCurrency {
			get { return SecondKey is CCurrency ? (CCurrency)SecondKey : CPlNullObjects.Instance.NullCurrency; }
			set { SecondKey = value == CPlNullObjects.Instance.NullCurrency ? null : value; }
		}

		public string[] PropertiesToSave {
			// Names of the six persisted properties.
			get { return new string[] { "MarketObjectType", "FirstKey", "SecondKey", "Date", "IsCurrent", "Dataset" }; }
		}
	}
}
