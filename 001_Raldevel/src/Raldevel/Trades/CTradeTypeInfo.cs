/*
 * Base description of a trade type. It holds the type and display name, a list of column
 * definitions, factories for a trade and its form, and a status rule for each trade operation.
 * Setup fills the common columns; subclasses override it and usually call it first. The operation
 * checks map the current trade status to allowed or not, and subclasses tighten them. Property
 * rights default to an empty set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Settings;
using DraroVel;

namespace Raldevel.Trades
{
    public class CTradeTypeInfo
    {
        private Type Type_;
        private string Name_;
        private List<CTradePropertyInfo> Properties_;
        public CTradeTypeInfo(Type type, string name)
        {
            Type_ = type;
            Name_ = name;
        }
        public Type Type { get { return Type_; } }
        public string Name { get { return Name_; } }
        /// <summary>
        /// Created on first access, so it is never null. Setup appends to this list rather than
        /// replacing it, so each call to Setup adds another set of entries.
        /// </summary>
        public List<CTradePropertyInfo> Properties { get { if (Properties_ == null) Properties_ = new List<CTradePropertyInfo>(); return Properties_; } }
        /// <summary>
        /// Each entry pairs a property path with a column caption and a value type. Dotted paths
        /// such as Asset.Name go through a related object.
        /// </summary>
        public virtual void Setup()
        {
            Properties.Add(new CTradePropertyInfo("Id", "Trade ID", typeof(int)));
            Properties.Add(new CTradePropertyInfo("Description", "Trade Type", typeof(string)));
            Properties.Add(new CTradePropertyInfo("BuySellString", "Side", typeof(string)));
            Properties.Add(new CTradePropertyInfo("Quantity", "Quantity", typeof(int)));
            Properties.Add(new CTradePropertyInfo("Asset.Name", "Asset", typeof(string)));
            Properties.Add(new CTradePropertyInfo("ShownPriceContract", "Price", typeof(double)));
            Properties.Add(new CTradePropertyInfo("ShownPriceDirty", "Dirty Price", typeof(double)));
            Properties.Add(new CTradePropertyInfo("DateTrade", "Trade Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateValue", "Value Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("DateDelivery", "Delivery Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("Book.Name", "Portfolio", typeof(string)));
            Properties.Add(new CTradePropertyInfo("Ctpt.Name", "Counterparty", typeof(string)));
            Properties.Add(new CTradePropertyInfo("Branch.Name", "Branch", typeof(string)));
            Properties.Add(new CTradePropertyInfo("ShownCsPayment", "CS Payment", typeof(double)));
            Properties.Add(new CTradePropertyInfo("ShownDateCsFixing", "CS Payment Date", typeof(DateTime)));
            Properties.Add(new CTradePropertyInfo("Status", "Status", typeof(string)));
        }
        /// <summary>
        /// Returns null here; trade types that can be created override it.
        /// </summary>
        public virtual CTrade CreateTrade() { return null; }
        public virtual Form CreateForm(CTrade trade)
        {
            frmObject form = new frmObject(trade, null, false, true, false);
            return form;
        }
        /// <summary>
        /// Builds the form through the virtual CreateForm. It then switches the form to read-only
        /// only when asked to and only when the form implements IReadOnly; otherwise the form is
        /// returned as created.
        /// </summary>
        public Form CreateForm(CTrade trade, bool isReadOnly) { Form form = CreateForm(trade); if (isReadOnly && form is DraroVel.IReadOnly) ((DraroVel.IReadOnly)form).IsReadOnly = isReadOnly; return form; }
        public virtual bool UseBorder { get { return false; } }
        /// <summary>
        /// Save is allowed from Undefined, Saved or Draft. These default checks leave description
        /// untouched.
        /// </summary>
        public virtual bool CanPerformOperationSave(CTrade trade, ref string description) { return (trade.TradeStatus == enmTradesStatuses.Undefined || trade.TradeStatus == enmTradesStatuses.Saved || trade.TradeStatus == enmTradesStatuses.Draft); }
        /// <summary>
        /// Draft is allowed only from Undefined, so a trade that is already saved cannot go back to
        /// draft.
        /// </summary>
        public virtual bool CanPerformOperationDraft(CTrade trade, ref string description) { return (trade.TradeStatus == enmTradesStatuses.Undefined); }
        /// <summary>
        /// Cancel is allowed from Saved or Confirmed; Undo below only reverses a cancel.
        /// </summary>
        public virtual bool CanPerformOperationCancel(CTrade trade, ref string description) { return (trade.TradeStatus == enmTradesStatuses.Saved || trade.TradeStatus == enmTradesStatuses.Confirmed); }
        public virtual bool CanPerformOperationUndo(CTrade trade, ref string description) { return (trade.TradeStatus == enmTradesStatuses.Canceled); }
        public virtual bool CanPerformOperationConfirm(CTrade trade, ref string description) { return (trade.TradeStatus == enmTradesStatuses.Saved); }
        /// <summary>
        /// Any type that is not an option refuses exercise with this message.
        /// </summary>
        public virtual bool CanPerformOperationExercise(CTrade trade, ref string description) { description = "Only an option can be exercised."; return false;}
        public virtual bool CanPerformOperationUndoExercise(CTrade trade, ref string description) { return false; }
        public virtual CPropertiesRights GetPropertiesRights(CTrade trade)
        {
            CPropertiesRights rights = new CPropertiesRights();
            return rights;
        }
        public virtual bool AssetAsInFilters { get { return true; } }
    }
}
