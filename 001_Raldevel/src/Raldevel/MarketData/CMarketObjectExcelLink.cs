/*
 * Binds a market object to an Excel range. Assigning a link, or any value or connection change on
 * it, triggers a read that validates the range, copies bid and ask into the market object, and
 * records a connection status text. Every read ends by raising PriceChanged and then Changed.
 * ExcelConnectionChanged fires on link connection changes and on read errors. The class also
 * supplies a database key and the column list and captions used to show it in property views.
 */
using System;
using System.Collections;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using DevExpress.XtraEditors.Repository;

using Raldevel;
using Raldevel.Utils;
using ExcelLink;
using BaseClasses;
using DbObjects;

namespace Raldevel.MarketData
{
	//
	///	Koppelt ein Market Object <see cref="Raldevel.MarketData.CMarketObject"/> mit Excel.
	/// </summary>
	public class CMarketObjectExcelLink : IHasChangedEvent, IHasExcelLink, IDisposable, DbCollection.IHasKey, BaseClasses.IPropertiesInfo
	{
		#region Constructors

		//
		///	Erstellt ein <see cref="Raldevel.MarketData.CMarketObjectExcelLink"/>-Objekt.
		/// </summary>
		public CMarketObjectExcelLink()
		{
		}
        //
        ///	Erstellt ein <see cref="Raldevel.MarketData.CMarketObjectExcelLink"/>-Objekt mit einem gegebenen <see cref="CMarketObject"/>.
        /// </summary>
        /// <param name="object">Das Marketobjekt, mit dem diese Instanz verknuepft werden soll</param>
        public CMarketObjectExcelLink(CMarketObject @object)
        {
            // With null, MarketObject_ stays unset and the getter later creates a default object
            // lazily.
            if (@object != null)
            {
                MarketObject = @object;
                MarketObject.Key.IsCurrent = true;
            }
        }
		#endregion

		#region Own Members

		/// <summary>
		/// Reset at the start of every read and set only when a read throws.
		/// </summary>
		public bool ReadExcelLinksErrorOccured
		{
			get
			{
				return ReadExcelLinksErrorOccured_;
			}
			set
			{
				ReadExcelLinksErrorOccured_ = value;
			}
		}
		bool ReadExcelLinksErrorOccured_ = false;

		//
		///	Prueft, ob von Excel gelesen werden kann.
		/// </summary>
		/// <param name="valueObject">Eine Excel-Range</param>
		/// <param name="description">Gibt den Beschreibung des Validators an</param>
		/// <returns>Wenn die Range gefallig, true, sonst false</returns>
		public bool CanReadExcelLinks(object valueObject, ref String description)
		{
			// Delegates to the virtual CanReadLinks so that subclass validation applies.
			return CanReadLinks(valueObject, ref description);
		}
		#endregion

		#region CMarketObjectExcelLink Members

		//
		///	Liefert oder setzt einen Excel-Link <see cref="CExcelLink"/>.
		/// </summary>
		public CExcelLink ExcelLink
		{
			get
			{
				return Link_;
			}
			// The order matters: detach handlers from the old link, dispose it, bind the market
			// object to the new link, attach handlers, then read at once. Assigning null still
			// performs a read, which sets the status to "Cannot connect" and raises PriceChanged.
			set
			{
				UnSubscribe();
				if(Link_ != null) Link_.Dispose();
				Link_ = value;
				if(value != null) value.Object = MarketObject;
				Subscribe();
				ReadExcelLinks();
			}
		}

		/// <summary>
		/// The status advances as checks pass: "Cannot connect" at first, then "Wrong data format"
		/// once the link is connected, then "Connected" after a successful read. An exception is
		/// shown through CGui, sets the error flag and raises ExcelConnectionChanged. PriceChanged
		/// is raised in every case.
		/// </summary>
		public void ReadExcelLinks()
		{
			ReadExcelLinksErrorOccured = false;
			try
			{
				ConnectionStatus_ = CanNotConnecteTo;
				if(this.ExcelLink != null && this.ExcelLink.IsConnected)
				{
					ConnectionStatus_ = WrongDataFormat;
					// The status is passed by ref so the validator can replace it with its own
					// description when the range fails.
					if(CanReadLinks(this.ExcelLink.ValueObject, ref ConnectionStatus_))
					{
						ReadLink();
						ConnectionStatus_ = Connected;
					}
				}
			}
			catch(Exception e)
			{
				DraroVel.CGui.Exception(e);
				ReadExcelLinksErrorOccured = true;
				OnExcelConnectionChanged();
			}
			OnPriceChanged();
		}

		public event System.EventHandler ExcelConnectionChanged;

		protected virtual void OnExcelConnectionChanged()
		{
			if(ExcelConnectionChanged != null) ExcelConnectionChanged(this, EventArgs.Empty);
		}

		private void Subscribe()
		{
			if(this.ExcelLink != null)
			{
				// Removing handlers with new delegate instances works because delegates compare by
				// target and method.
				this.ExcelLink.ValueChanged += new CExcelLink.ValueChangedEventHandler(ExcelLink_OnChange);
				this.ExcelLink.ConnectionChanged += new CExcelLink.ConnectionChangedEventHandler(ExcelLink_ConnectionChanged);
			}
		}
		private void UnSubscribe()
		{
			if(this.ExcelLink != null)
			{
				this.ExcelLink.ValueChanged -= new CExcelLink.ValueChangedEventHandler(ExcelLink_OnChange);
				this.ExcelLink.ConnectionChanged -= new CExcelLink.ConnectionChangedEventHandler(ExcelLink_ConnectionChanged);
			}
		}
		private void ExcelLink_OnChange(object sender, ExcelLinkEventArgs args)
		{
			this.ReadExcelLinks();
		}
		/// <summary>
		/// A connection change re-reads first, so listeners of ExcelConnectionChanged see the
		/// updated status.
		/// </summary>
		private void ExcelLink_ConnectionChanged(object sender, bool IsConnected)
		{
			this.ReadExcelLinks();
			OnExcelConnectionChanged();
		}

		public event System.EventHandler PriceChanged;
		/// <summary>
		/// Changed is raised after PriceChanged, so a subscriber to either hears every read.
		/// </summary>
		protected virtual void OnPriceChanged()
		{
			if(PriceChanged != null) PriceChanged(this, EventArgs.Empty);
			OnChanged();
		}

		/// <summary>
		/// Setting the link to null disposes it and triggers one final read with its events.
		/// </summary>
		public virtual void Dispose()
		{
			UnSubscribe();
			this.ExcelLink = null;
		}
		#endregion

		#region MarketObject related

		//
		///	Liefert oder setzt ein MarketObject <see cref="Raldevel.MarketData.CMarketObject"/> oder null.
		/// </summary>
		public CMarketObject MarketObject
		{
			get
			{
				// Lazily created, so the getter returns null only if an override of
				// CreateMarketObject does.
				if(MarketObject_ == null) MarketObject_ = CreateMarketObject();
				return MarketObject_;
			}
			set
			{
				MarketObject_ = value;
				// Keeps the link's target object in step with the new market object.
				if(this.ExcelLink != null) this.ExcelLink.Object = value;
			}
		}

		public string Status
		{
			get
			{
				// Reflects only the live link state, whereas ConnectionStatus keeps the outcome of
				// the last read.
				return (Link_ != null && Link_.IsConnected)
					? Connected
					: NotConnected;
			}
		}

		public string Excel
		{
			get
			{
				return StringUtils.NZ(Link_);
			}
		}
		#endregion

		#region Overridbables

		/// <summary>
		/// Override point for subclasses that need a different kind of market object.
		/// </summary>
		protected virtual CMarketObject CreateMarketObject()
		{
			CMarketObject marketObject = new CMarketObject();
			marketObject.Key.IsCurrent = true;
			return marketObject;
		}
		protected virtual void ReadLink()
		{
			// A multi-cell range arrives as a 2D array indexed from 1: cell [1,1] gives bid and
			// [1,2] gives ask, and an empty cell becomes 0. A single value is used for both bid
			// and ask; a non-double value makes the cast throw, and ReadExcelLinks catches it.
			Object[,] range = this.ExcelLink.ValueObject as Object[,];
			if(range != null)
			{
				MarketObject.Bid = range[1, 1] == null ? 0 : (double)range[1, 1];
				MarketObject.Ask = range[1, 2] == null ? 0 : (double)range[1, 2];
			}
			else
			{
				MarketObject.Bid = (double)ExcelLink.ValueObject;
				MarketObject.Ask = (double)ExcelLink.ValueObject;
			}
		}
		protected virtual bool CanReadLinks(object valueObject, ref String description)
		{
			// Builds a fresh validator set on each call from a row/column-shape check and a
			// cell-type check.
			CExcelRangeValidators exvalidators = new CExcelRangeValidators();
			CExcelRangeValidator exvalidator = new CExcelRangeValidatorRowsColumns(1, 1, 1, 2);
			exvalidators.Add(exvalidator);
			exvalidator = new CExcelRangeValidatorCellTypes(true);
			exvalidators.Add(exvalidator);
			return exvalidators.IsValid(valueObject, ref description);
		}
		#endregion

		#region Fields

		public string ConnectionStatus
		{
			get
			{
				return ConnectionStatus_;
			}
		}
		private ExcelLink.CExcelLink Link_;
		private CMarketObject MarketObject_;
		/// <summary>
		/// Stays "Excel is closed" until the first read runs.
		/// </summary>
		private string ConnectionStatus_ = Disconected;
		#endregion
		#region Static

		public const string Connected = "Connected.";
		public const string NotConnected = "Not Connected.";
		public const string Disconected = "Excel is closed.";
		public const string CanNotConnecteTo = "Cannot connect to Excel cells.";
		public const string WrongDataFormat = "Wrong data format in cells.";
		#endregion
		#region IHasKey Members

		object DbCollection.IHasKey.Key
		{
			get
			{
				// The database key comes from the market object's key; assigned values other than
				// CKey are ignored.
				return MarketObject.Key.DbKey;
			}
			set
			{
				if(value is DbObjects.CKey) MarketObject.Key.DbKey = value as DbObjects.CKey;
			}
		}
		#endregion

		#region IPropertiesInfo Members

		string[] BaseClasses.IPropertiesInfo.PropertiesToEdit
		{
			get
			{
				// Empty, so no property is offered for editing.
				return new string[0];
			}
		}

		string[] BaseClasses.IPropertiesInfo.PropertiesToShow
		{
			get
			{
				// With no key the type defaults to Price.
				enmMarketObjectType type = (MarketObject != null && MarketObject.Key != null) ? MarketObject.Key.MarketObjectType : enmMarketObjectType.Price;
				ArrayList al = new ArrayList();
				if(type == enmMarketObjectType.FuturesPrice)
					al.Add("MarketObject.Key.FuturesContract.Name");
				else
					al.Add("MarketObject.Key.AssetName");
				al.Add("MarketObject.Key.DatasetName");
				al.Add("MarketObject.Bid");
				al.Add("MarketObject.Ask");
				al.Add("Excel");
				al.Add("ConnectionStatus");
				al.Add("Status");
				// Types that use a price currency get an extra column. For FxRate it goes at index
				// 1, right after the asset name; for Price or Volatility it goes at index 2, after
				// the dataset name. FuturesPrice and Percent get none.
				if(CMarketObjectLogic.UsePriceCurrency(type))
				{
					int index = type == enmMarketObjectType.FxRate ? 1 : 2;
					al.Insert(index, "MarketObject.Key.PriceCurrencyName");
				}
				return (string[])al.ToArray(typeof(string));
			}
		}

		string BaseClasses.IPropertiesInfo.GetPropertyNameDisplay(string propertyName)
		{
			// Asset and currency captions depend on the market type; unknown names are returned
			// unchanged.
			enmMarketObjectType type = (MarketObject != null && MarketObject.Key != null) ? MarketObject.Key.MarketObjectType : enmMarketObjectType.Price;
			switch(propertyName)
			{
				case "MarketObject.Key.FuturesContract.Name": return "Futures Contract";
				case "MarketObject.Key.AssetName": return CMarketObjectLogic.GetAssetName(type);
				case "MarketObject.Key.PriceCurrencyName": return CMarketObjectLogic.GetPriceCurrencyName(type);
				case "MarketObject.Key.DatasetName": return "Dataset";
				case "Status": return "Connection";
				case "ConnectionStatus": return "Connection Status";
				case "Excel": return "Excel Range";
				case "MarketObject.Bid": return "Bid";
				case "MarketObject.Ask": return "Ask";
				default: return propertyName;
			}
		}
		#endregion

		public event System.EventHandler Changed;
		protected virtual void OnChanged()
		{
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
	}
}
