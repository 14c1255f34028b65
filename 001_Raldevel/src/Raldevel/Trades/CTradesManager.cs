/*
 * Keeps the application-wide registry of trade types and uses it to resolve type information, open
 * trade forms and lay out the trades grid. CTradesManager is created on first access, which also
 * registers the built-in types. Lookups by runtime type or by name scan the registered list and
 * fall back to a generic type info for CTrade. AllProperties merges the property lists of all
 * registered types into one column order, and CTableTrades turns that order into read-only grid
 * columns, wrapping each trade in a row.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using DraroVel.Table;
using System.Windows.Forms;

namespace Raldevel.Trades
{
    #region CTradesManager

    public class CTradesManager
    {
        #region Constructors
        private CTradesManager() { }
        #endregion

        #region Shared properties

        static private CTradesManager Instance_;
        /// <summary>
        /// Types are registered on first access: forward and option, then the exotic option types.
        /// Types not in the list fall back to DefaultTradeType.
        /// </summary>
        static public CTradesManager Instance
        {
            get
            {
                if (Instance_ == null)
                {
                    Instance_ = new CTradesManager();
                    // Registration order decides which entry a lookup finds first and the order in
                    // which AllProperties visits each type's properties.
                    Instance_.TradeTypes.Add(CTradeForwardTypeInfo.Instance);
                    
                    Instance_.TradeTypes.Add(CTradeOptionTypeInfo.Instance);
                    Instance_.TradeTypes.Add(global::Trades.CTradeBarrierOptionTypeInfo.Instance);
                    Instance_.TradeTypes.Add(global::Trades.CTradeBinaryOptionTypeInfo.Instance);
                    Instance_.TradeTypes.Add(global::Trades.CTradeLookbackOptionTypeInfo.Instance);
                    Instance_.TradeTypes.Add(global::Trades.CTradeAsianOptionTypeInfo.Instance);
                }
                return Instance_;
            }
        }


        private List<CTradeTypeInfo> TradeTypes_;
        /// <summary>
        /// Created empty on first access and exposed as a mutable list, so further types can be
        /// added after the built-in ones.
        /// </summary>
        public List<CTradeTypeInfo> TradeTypes
        {
            get
            {
                if (TradeTypes_ == null)
                {
                    TradeTypes_ = new List<CTradeTypeInfo>();
                }
                return TradeTypes_;
            }
        }

        private CTradeTypeInfo DefaultTradeType_;
        public CTradeTypeInfo DefaultTradeType
        {
            get
            {
                if (DefaultTradeType_ == null)
                {
                    // Built once and shared by every lookup that finds no registered match.
                    DefaultTradeType_ = new CTradeTypeInfo(typeof(CTrade), "Trade");
                }
                return DefaultTradeType_;
            }
        }

        #endregion

        #region Shared methods

        /// <summary>
        /// A new list is built on each access, and a property already present by Contains is
        /// skipped. One with a PrevColumnName goes right after that column if present, otherwise at
        /// the end. Example: with [A, B, C] and a property D whose previous column is B, iPrev is 1
        /// and the list becomes [A, B, D, C].
        /// </summary>
        public List<CTradePropertyInfo> AllProperties
        {
            get
            {
                List<CTradePropertyInfo> properties = new List<CTradePropertyInfo>();
                foreach (CTradeTypeInfo tradeTypeInfo in TradeTypes)
                    foreach (CTradePropertyInfo tradeProperty in tradeTypeInfo.Properties)
                        if (!properties.Contains(tradeProperty))
                        {
                            if (tradeProperty.PrevColumnName == null)
                                properties.Add(tradeProperty);
                            else
                            {
                                // The search uses a new instance built from the column name, so it
                                // finds the column only through CTradePropertyInfo's equality.
                                int iPrev = properties.IndexOf(new CTradePropertyInfo(tradeProperty.PrevColumnName));
                                int iToInsert = iPrev >= 0 ? iPrev + 1 : properties.Count ;
                                properties.Insert(iToInsert, tradeProperty);
                            }
                        }
                return properties;
            }
        }

        /// <summary>
        /// Types are compared exactly, so a subclass of a registered trade type gets the default
        /// type info rather than its parent's.
        /// </summary>
        public CTradeTypeInfo GetTypeInfo(Type type)
        {
            CTradeTypeInfo typeInfo = DefaultTradeType;
            foreach (CTradeTypeInfo tradeForm in TradeTypes)
                if (tradeForm.Type == type)
                {
                    typeInfo = tradeForm;
                    break;
                }
            return typeInfo;
        }

        /// <summary>
        /// Name comparison is ordinal and case-sensitive; an unknown name yields the default type
        /// info.
        /// </summary>
        public CTradeTypeInfo GetTypeInfo(string name)
        {
            CTradeTypeInfo typeInfo = DefaultTradeType;
            foreach (CTradeTypeInfo tradeForm in TradeTypes)
                if (tradeForm.Name == name)
                {
                    typeInfo = tradeForm;
                    break;
                }
            return typeInfo;
        }

        public CTradeTypeInfo GetTypeInfo(CTrade trade)
        {
            CTradeTypeInfo typeInfo = GetTypeInfo(trade.GetType());
            return typeInfo;
        }

        public Form CreateForm(CTrade trade, bool isReadOnly)
        {
            CTradeTypeInfo tradeTypeInfo = GetTypeInfo(trade);
            Form form = tradeTypeInfo.CreateForm(trade, isReadOnly);
            return form;
        }

        /// <summary>
        /// Opens the form editable.
        /// </summary>
        public Form CreateForm(CTrade trade)
        {
            Form form = CreateForm(trade, false);
            return form;
        }

        #endregion

    }
    #endregion

    #region CTableTrades

    public class CTableTrades : CTableCollection
    {
        #region Constructors
        public CTableTrades(C1.Win.C1FlexGrid.C1FlexGrid FlexGrid) : base(FlexGrid){ }
        #endregion

        #region CTableCollection

        override protected void SetGrid()
        {
            base.SetGrid();
            Fg.AllowEditing = false;
            Grid.SelectWholeRows = true;
            // One column is added per merged property, in AllProperties order; the format string
            // is passed only when one is set.
            foreach (CTradePropertyInfo tradeProperty in CTradesManager.Instance.AllProperties)
            {
                if(tradeProperty.FormatString == null)
                    Grid.AddColumn(tradeProperty.ColumnName, tradeProperty.DataType);
                else
                    Grid.AddColumn(tradeProperty.ColumnName, tradeProperty.DataType, tradeProperty.FormatString);
            }
        }

        override public CRow CreateRow(object obj)
        {
            // Any object that is not a CTrade makes this cast throw.
            CRowTrade row = new CRowTrade((CTrade)obj);
            return row;
        }
        
        #endregion
    }
    #endregion

}
