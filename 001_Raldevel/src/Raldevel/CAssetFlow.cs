/*
 * Models a dated quantity of an asset. It stores only the asset's database key and looks the asset
 * up again from the application caches each time it is read.
 */
namespace Raldevel
{
	public class CAssetFlow : CFlow
	{
		#region Variables

		/// <summary>
		/// The asset object itself is not kept. Asset resolves this key on every read, so
		/// IsCurrencyFlow, ParametersDescription and Equals each perform a cache lookup.
		/// </summary>
		private int AssetId_;

		#endregion

		#region Construction & Destruction

		public CAssetFlow() : this(System.DateTime.Today, 1, null)
		{
		}

		public CAssetFlow(System.DateTime date, double quantity, DbObjects.CAsset asset) : this(date, quantity, null, asset) 
		{
		}

		public CAssetFlow(System.DateTime date, double quantity, string description, DbObjects.CAsset asset) : 
			base(date, quantity, description) 
		{
			Asset = asset;
		}

		#endregion

		#region Properties

		public DbObjects.CAsset Asset
		{
			get 
			{
				DbObjects.CAsset asset;
				asset = App.Db.Caches.GetAsset(AssetId_);
				// The cached asset goes through GetDealingCurrency before it is returned, so the
				// getter can yield a different object from the one that was assigned.
				asset = App.Db.Assets.GetDealingCurrency(asset);
				return asset;
			}

			set
			{
				AssetId_ = App.Db.Helper.GetObjectKey(value);
			}
		}
	
		public bool IsCurrencyFlow
		{
			get 
			{
				bool ret = (Asset is DbObjects.CCurrency);
				return ret;
			}
		}

		public override string ParametersDescription
		{
			get
			{
				object date = Date;

				// A date of DateTime.MinValue marks a cash flow and prints as the word Cash, e.g.
				// "100 x asset, Cash".
				if (Date == System.DateTime.MinValue)
				{
					date = "Cash";
				}
				
				string description = DraroVel.Formats.CFormats.Instance.FormatString("{0} x {1}, {2}", 
					Quantity, Asset, date);
				
				return description;
			}
		}

		public override Settings.CPropertyInfoCollection PropertiesInfo
		{
			get 
			{
				Settings.CPropertyInfoCollection infos = base.PropertiesInfo;
				infos.Add("Asset", "Asset",	"", "Main", typeof(DbObjects.CAsset), true);
				return infos;
			}
		}
		#endregion

		#region Methods
		
		public override bool Equals(object obj)
		{
			bool ret = false;

			CAssetFlow other = obj as CAssetFlow;

			if (other != null)
			{
				// Two flows are equal only when the base fields match and both resolved assets
				// share an Id.
				ret = base.Equals(other) && other.Asset.Id == Asset.Id;
			}

			return ret;
		}
		#endregion
	}
}
