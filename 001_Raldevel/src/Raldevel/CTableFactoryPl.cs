/*
 * Extends the generic table factory with ready-made tables and collection views for flows, market
 * data, trades, assets and pending unit-of-work changes. Each method pairs a grid with a CTableMap
 * or a specialised CTableCollection subclass, and most then wrap the result in a CCollectionView
 * whose flags control editing and whether a form opens for new objects. Drop-down DataMaps are
 * copied from App.Db.Assets when a table is built, so assets added later do not appear in tables
 * that already exist. Some helpers call CTableFactory.Instance explicitly, which is a different
 * object from this class's singleton.
 */
using System;
using System.Collections;
using C1.Win.C1FlexGrid;
using DraroVel.Table;
using Raldevel.Trades;
using Raldevel.MarketData;

namespace Raldevel
{
	public class CTableFactoryPl: CTableFactory
	{
        /// <summary>
        /// Hides the base singleton through 'new', so CTableFactory.Instance and
        /// CTableFactoryPl.Instance are two separate objects; the public constructor also allows
        /// further instances.
        /// </summary>
        private static CTableFactoryPl Instance_;

		public CTableFactoryPl()
		{
		}

        public new static CTableFactoryPl Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CTableFactoryPl();
                return Instance_;
            }
        }

        #region Table Flows

        public CTableMap CreateTableMapFlows()
        {
            // The second string of the StrikeCurrency column, "Strike Currency", is the name
            // CreateTableFlows uses to find that column, so both places have to change together.
            CTableMap tableMap = new CTableMap();
            tableMap.Add(new CTableColumnMap("Description", "Description", typeof(string),true,false));
            tableMap.Add(new CTableColumnMap("Date", "Date", typeof(DateTime),true,false));
            tableMap.Add(new CTableColumnMap("Quantity", "Quantity", typeof(double),true,false));
            tableMap.Add(new CTableColumnMap("Asset", "Asset", typeof(DbObjects.CAsset),true,false));
            tableMap.Add(new CTableColumnMap("StrikeCurrency", "Strike Currency", typeof(DbObjects.CCurrency),true,false));
            return tableMap;
        }
        public CTableCollection CreateTableFlows()
        {

            return CreateTableFlows(new C1FlexGrid());
        }
        public CTableCollection CreateTableFlows(C1FlexGrid fg)
        {
            return CreateTableFlows(fg, false);
        }
        public CTableCollection CreateTableFlows(C1FlexGrid fg, bool isEditable)
        {
            CTableCollection table = new CTableCollection(fg, CreateTableMapFlows());
            // The asset list offers every asset, while the strike currency list offers only
            // currencies; both are snapshots taken at this moment.
            table.Fg.Cols["Asset"].DataMap = CreateDictionary(App.Db.Assets.Collection);
            table.Fg.Cols["Strike Currency"].DataMap = CreateDictionary(App.Db.Assets.Currencies);
            table.Grid.AllowEditing = isEditable;
            return table;
        }
        public CCollectionView CreateViewFlows(C1FlexGrid fg)
        {
            return CreateViewFlows(new CFlows(),fg);
        }
        public CCollectionView CreateViewFlows(CFlows flows)
        {
            return CreateViewFlows(flows,new C1FlexGrid());
        }
        public CCollectionView CreateViewFlows(CFlows flows, C1FlexGrid fg)
        {
            // CreateTableFlows(fg) already passes false, so the extra AllowEditing line only
            // repeats that.
            CTableCollection table = CreateTableFlows(fg);
            table.Grid.AllowEditing = false;
            CCollectionView view = new CCollectionView(flows, table);
            // Stops the view from opening a form when new objects are added.
            view.ShowFormForNewObjects = false;
            return view;
        }
        #endregion


        #region MarketData
        public CTableCollection CreateTableMarketObjectKeys(C1FlexGrid fg)
        {
            CTableCollection table = new CTableMarketObjectKey(fg);
            return table;
        }
        public CTableCollection CreateTableMarketObjects(C1FlexGrid fg)
        {
            return CreateTableMarketObjects(fg, false);
        }
        public CTableCollection CreateTableMarketObjects(C1FlexGrid fg, bool isEditable)
        {
            CTableCollection table = new CTableMarketObject(fg,isEditable);
            return table;
        }
        public CCollectionView CreateMarketDataView(CMarketData marketData, CTableCollection table)
        {
            // The view shows marketData.List and is set up with frmMarketObject as its form type
            // and CMarketObject as its object type.
            CCollectionView view = new CCollectionView(marketData.List, table);
            view.FormType = typeof(frmMarketObject);
            view.ObjectType = typeof(CMarketObject);
            return view;
        }
        #endregion

        /// <summary>
        /// Lists the given objects together with every object the unit of work has added, updated
        /// or removed, each wrapped in a CComplexObject that carries its status string. The complex
        /// map combines the caller's map with a one-column Status map, and that hidden Status
        /// column drives the custom hierarchy grouping. Because a null grid is passed, the table
        /// gets a new grid that is not attached to any form.
        /// </summary>
        public CTableCollection CreateTableUnitOfWork(ICollection objects, DbCollection.CUnitOfWork unitOfWork, CTableMap tableMap)
        {
            ICollection singleCollection = CreateSingleCollection(objects, unitOfWork);
            
            ArrayList objectsAux = new ArrayList();
            foreach (object o in singleCollection)
            {
                string status = unitOfWork.GetObjectStatus(o);
                CComplexObject complex = new CComplexObject(o, status);
                objectsAux.Add(complex);
            }
            CTableMap statusMap = CTableFactory.Instance.CreateTableMapValue("Status",typeof(string));
            CTableMapComplex complexMap = new CTableMapComplex(tableMap, statusMap);
            CTableCollection table = CTableFactory.Instance.CreateTable(null, complexMap);
            table.HierarchyColumns = new string[1] { "Status" };
            table.UseCustomHierarchy = true;
            table.Fg.Cols["Status"].Visible = false;
            table.Collection = objectsAux;
            table.RedrawAll();
            return table;
 
        }
        /// <summary>
        /// Keeps the caller's objects in order and then appends changed objects not already
        /// present, using Contains and therefore Equals; a null 'objects' leaves only the changed
        /// ones. Duplicates already inside 'objects' are kept.
        /// </summary>
        internal ICollection CreateSingleCollection(ICollection objects, DbCollection.CUnitOfWork unitOfWork)
        {
            ArrayList result = new ArrayList();
            if (objects != null)
                result.AddRange(objects);
            
            foreach (object obj in unitOfWork.AddedUpdatedRemovedObjects)
            {
                if (!result.Contains(obj))
                    result.Add(obj);
            }
            return result;
        }
        
        #region Trades
        public CCollectionView CreateViewTrades()
        {
            // Starts from an empty array, so the view opens with no trades.
            return CreateViewTrades(new object[0],new C1FlexGrid());
        }
        public CCollectionView CreateViewTrades(C1FlexGrid fg)
        {
            return CreateViewTrades(new object[0], fg);
        }

        public CCollectionView CreateViewTrades(System.Collections.IList trades, C1FlexGrid fg)
        {
            CTableCollection table = new CTableTrades(fg);
            return CreateViewTrades(trades, table);
        }
        public CCollectionView CreateViewTrades(System.Collections.IList trades, CTableCollection table)
        {
            CCollectionView view = new CCollectionView(trades, table);
            view.ShowFormForNewObjects = false;
            return view;
        }
        public CTableMap CreateTableMapTrades()
        {
            // Columns come from a blank CTradeOption's own property info, after which SetTableMap
            // clears the Property of every column.
            CTableMap tableMap = CTableFactory.Instance.CreateTableMap(typeof(CTradeOption), new CTradeOption().PropertiesInfo);
            SetTableMap(tableMap);
            return tableMap;
        }
        
        public void SetTableMap(CTableMap tradesTableMap)
        {
            foreach (CTableColumnMap col in tradesTableMap.TableColumnsMap)
            {
                col.Property = null;
            }
        }
        #endregion
        #region Test Table Trades Editable
        public CCollectionView CreateCollectionViewTestTradesEditable(C1FlexGrid fg)
        {
            CTableCollection table = this.CreateTableTestTradesEditable(fg);
            // The view has no collection and does not use a form; a null fg is passed straight on
            // to CTableTradesEditable.
            CCollectionView view = new CCollectionView(null, table);
            view.UseForm = false;
            return view;
        }
        public CCollectionView CreateCollectionViewTestTradesEditable()
        {
            return CreateCollectionViewTestTradesEditable(null);
        }
        
        public Trades.CTableTradesEditable CreateTableTestTradesEditable(C1FlexGrid fg)
        {
            Trades.CTableTradesEditable table = new Trades.CTableTradesEditable(fg);
            return table;
        }
        public CTableCollection CreateTableTestTradesEditableSimple(C1FlexGrid fg)
        {
            // fg must not be null: CreateTable substitutes a grid internally only for its own use,
            // while the formatting below goes through the caller's fg.
            Settings.CPropertyInfoCollection info = GetPropertiesInfoForTableTradeOption();
            CTableCollection tableTrades = CTableFactory.Instance.CreateTable(fg, new Settings.CPropertyInfoCollection[] { GetPropertiesInfoForTableTradeForward(), info });

            // Grid columns are named after a property's display name (NameToShow), so the column
            // is found through the option property info.
            string colActualName = info.GetPropertyInfo(CTradeOption.enmTradeOptionProperties.PremiumPercent).NameToShow;
            fg.Cols[colActualName].Format = DraroVel.Formats.CFormats.Instance.Percent;
            colActualName = info.GetPropertyInfo(CTradeOption.enmTradeOptionProperties.PremiumImpliedVolatility).NameToShow;
            fg.Cols[colActualName].Format = DraroVel.Formats.CFormats.Instance.Percent;
            
            // The same list first hides every other column and then sets the order, so the shown
            // columns appear in list order at the front.
            CTableFactory.Instance.SetTableColumnsVisibility(tableTrades, TradePropertiesToShowInTestTable);
            CTableFactory.Instance.SetTableColumnsOrder(tableTrades, TradePropertiesToShowInTestTable);
            return tableTrades;
        }
        
        private Settings.CPropertyInfoCollection GetPropertiesInfoForTableTradeForward()
        {
            Settings.CPropertyInfoCollection info = new Raldevel.Trades.CTradeForward().PropertiesInfo;
            return info;
        }

        private Settings.CPropertyInfoCollection GetPropertiesInfoForTableTradeOption()
        {
            Settings.CPropertyInfoCollection info = new Raldevel.Trades.CTradeOption().PropertiesInfo;
            return info;
        }
        private string[] TradePropertiesToShowInTestTable
        {
            // A new array is built on each read; it mixes literal property names with names taken
            // from CTradeOption.enmTradeOptionProperties.
            get { return new string[]{
                "Description",
                "DateTrade",
                "BuySellString",
                "Quantity",
                CTradeOption.enmTradeOptionProperties.AmerEuroString,
                CTradeOption.enmTradeOptionProperties.CallPutString,
                "PriceContract",
                CTradeOption.enmTradeOptionProperties.DateExpiry,
                CTradeOption.enmTradeOptionProperties.PremiumRelative,
                CTradeOption.enmTradeOptionProperties.PremiumImpliedVolatility,
                CTradeOption.enmTradeOptionProperties.PremiumTotal,
                CTradeOption.enmTradeOptionProperties.DatePremium,
                "DateValue",
                "DateDelivery"};
            }
        }
        #endregion Test Table Trades Editable

        #region TableAssets
        public CTableCollection CreateTableAssets()
        {
            // One map is built for each asset kind from blank instances, so the table can show
            // stocks, bonds, indexes, currencies and pairs together; fg is null and reaches
            // CTableCollection unchanged.
            CTableCollection table = CreateTableMultipleTablesMaps(null,
                new object[]{
                    new DbObjects.CStock(),
                    new DbObjects.CBond(),
                    new DbObjects.CIndex(),
                    new DbObjects.CCurrency(),
                    new DbObjects.CCurrencyPair()
										     });
            table.Grid.AllowEditing = false;
            return table;
        }
        public DbCollection.CCollectionViewXpo CreateAssetsCollectionViewXpo()
        {
            DbCollection.CCollectionViewXpo view = new DbCollection.CCollectionViewXpo();
            ProcessAssetsCollectionView(view);
            return view;
        }
        private void ProcessAssetsCollectionView(CCollectionView view)
        {
            // Maps the labels a user can choose to the asset type to create; every key in
            // ObjectTypesKeys must exist here, and that array fixes the order the labels are
            // offered in.
            Hashtable ObjectTypesDictionary = new Hashtable();
            ObjectTypesDictionary.Add("Bond", typeof(DbObjects.CBond));
            ObjectTypesDictionary.Add("Stock", typeof(DbObjects.CStock));
            ObjectTypesDictionary.Add("Index", typeof(DbObjects.CIndex));
            ObjectTypesDictionary.Add("Currency", typeof(DbObjects.CCurrency));
            ObjectTypesDictionary.Add("Currency Pair", typeof(DbObjects.CCurrencyPair));
            view.Table = CreateTableAssets();
            view.FactoryByType = CFactoryPl.Instance;
            view.ObjectTypesDictionary = ObjectTypesDictionary;
            view.ObjectTypesKeys = new string[] { "Bond", "Stock", "Index", "Currency", "Currency Pair" };
        }
        #endregion

    }
}
