/*
 * Saves trades, changes their status and handles option exercise. Each status operation (Save,
 * Draft, Confirm, Cancel, UndoCancel) follows the same steps: raise a start event, validate the
 * operation against the trade, set the status, write through SaveToDb, then raise an end event.
 * SaveToDb adds or updates the trade in one shared unit of work. It commits at once unless
 * unit-of-work mode is on in the settings. The editable and read-only trade collections are taken
 * from App.Db on first use, and the method events are those of the editable collection. Exercising
 * an option creates a forward from it and shows it in a dialog. On OK both trades are saved and
 * linked to each other. Undoing an exercise clears the exercise date and cancels the linked
 * forward.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DbObjects;
using BaseClasses;
using DbCollection;

namespace Raldevel.Trades
{
    /// <summary>
    /// Summary description for CTradesService.
    /// </summary>
    public class CTradesService : IHasObjectMethodsEvents
    {
        private CDataCollectionBase EditableTradesDb_;
        private CDataCollectionBase ReadOnlyTradesDb_;
        /// <summary>
        /// One unit of work serves the whole lifetime of the service and is reused by every save.
        /// In unit-of-work mode, trades collect in it without being committed here.
        /// </summary>
        private CUnitOfWork UnitOfWork_;

        public CTradesService()
        {
        }
        public CDataCollectionBase EditableTradesDb
        {
            get
            {
                if (EditableTradesDb_ == null)
                    EditableTradesDb_ = App.Db.EditableTradesDb;
                return EditableTradesDb_;
            }
        }
        public CDataCollectionBase ReadOnlyTradesDb
        {
            get
            {
                if (ReadOnlyTradesDb_ == null)
                    ReadOnlyTradesDb_ = App.Db.ReadOnlyTradesDb;
                return ReadOnlyTradesDb_;
            }
        }
        public CUnitOfWork UnitOfWork
        {
            get
            {
                if (UnitOfWork_ == null)
                    UnitOfWork_ = new CUnitOfWork();
                return UnitOfWork_;
            }
        }
        /// <summary>
        /// Stored in the shared CTradesSettings instance, so a change made here is seen by every
        /// other reader of that setting.
        /// </summary>
        public bool UseUnitOfWork
        {
            get { return CTradesSettings.Instance.UseUnitOfWork; }
            set { CTradesSettings.Instance.UseUnitOfWork = value; }
        }
        public IList GetEditableTrades(object query)
        {
            IList list = EditableTradesDb.GetList(query);
            return list;
        }
        public IList GetReadOnlyTrades(object query)
        {
            IList list = ReadOnlyTradesDb.GetList(query);
            return list;
        }
        public void SaveNewTrade(CTrade trade)
        {
            UnitOfWork.Add(trade);
            // With the mode off, every save commits the unit of work immediately.
            if (!UseUnitOfWork)
                EditableTradesDb.Commit(UnitOfWork);
        }
        public void SaveExistingTrade(CTrade trade)
        {
            UnitOfWork.Update(trade);
            if (!UseUnitOfWork)
                EditableTradesDb.Commit(UnitOfWork);
        }
        public void SaveToDb(CTrade trade)
        {
            if (IsNewTrade(trade))
                SaveNewTrade(trade);
            else
                SaveExistingTrade(trade);
            // After the write, the trade is looked up by ObjectId in the read-only collection. The
            // object found is not kept or returned.
            DevExpress.Data.Filtering.CriteriaOperator whereExpression = 
                new DevExpress.Data.Filtering.BinaryOperator("ObjectId", trade.ObjectId);
            this.ReadOnlyTradesDb.GetFirstObject(whereExpression);
        }
        public void Reload(CTrade trade)
        {
            ((DevExpress.Xpo.Session)EditableTradesDb.TransactionContext).Reload(trade);
        }
        /// <summary>
        /// An Id of zero or below marks a trade not yet stored. Example: Id 0 takes the add path,
        /// and Id 15 takes the update path.
        /// </summary>
        public bool IsNewTrade(CTrade trade)
        {
            return trade.Id <= 0;
        }
        public void Save(CTrade trade)
        {
            ObjectMethodsEvents.OnMethodStarted("Save", trade);
            // Validation runs before the status is changed and before anything is written.
            ValidateOperation(trade, enmTradesOperations.Save);
            trade.TradeStatus = enmTradesStatuses.Saved;
            SaveToDb(trade);
            ObjectMethodsEvents.OnMethodEnded("Save", true, null, trade);
        }
        public void Draft(CTrade trade)
        {
            ObjectMethodsEvents.OnMethodStarted("Draft", trade);
            ValidateOperation(trade, enmTradesOperations.Draft);
            trade.TradeStatus = enmTradesStatuses.Draft;
            SaveToDb(trade);
            ObjectMethodsEvents.OnMethodEnded("Draft", true, null, trade);
        }
        public void Confirm(CTrade trade)
        {
            ObjectMethodsEvents.OnMethodStarted("Confirm", trade);
            ValidateOperation(trade, enmTradesOperations.Confirm);
            trade.TradeStatus = enmTradesStatuses.Confirmed;
            SaveToDb(trade);
            ObjectMethodsEvents.OnMethodEnded("Confirm", true, null, trade);
        }
        public void Cancel(CTrade trade)
        {
            ObjectMethodsEvents.OnMethodStarted("Cancel", trade);
            ValidateOperation(trade, enmTradesOperations.Cancel);
            trade.TradeStatus = enmTradesStatuses.Canceled;
            SaveToDb(trade);
            ObjectMethodsEvents.OnMethodEnded("Cancel", true, null, trade);
        }
        public void UndoCancel(CTrade trade)
        {
            ObjectMethodsEvents.OnMethodStarted("UndoCancel", trade);
            // UndoCancel is validated as the Undo operation and returns the trade to Saved.
            ValidateOperation(trade, enmTradesOperations.Undo);
            trade.TradeStatus = enmTradesStatuses.Saved;
            SaveToDb(trade);
            ObjectMethodsEvents.OnMethodEnded("UndoCancel", true, null, trade);
        }
        public  void ValidateOperation(CTrade trade, string operation)
        {
            CTradeOperationsRights.Instance.ValidateOperation(trade, operation);
        }
        
        public void ExerciseOptionTrade(CTrade trade)
        {
            //option validation
            ValidateOperation(trade, enmTradesOperations.Exercise);

            // The trade is expected to be an option. For any other type, the as-cast yields null.
            CTradeOption tradeOption = trade as CTradeOption;
            CTradeForward exerciseTradeForward = CreateOptionExerciseTrade(tradeOption);

            frmTrade frmExercise = new frmTrade(exerciseTradeForward, true);
            // The exercise forward gets its own field rights, which replace those the form's view
            // started with.
            DraroVel.CPropertiesRights exerciseRights = CTradeForwardTypeInfo.Instance.GetPropertiesRightsExerciseForwardTrade();
            frmExercise.TradeForwardView.PropertiesRights = exerciseRights;

            DialogResult res = DraroVel.CGui.ShowDialog(frmExercise);
            if (res == DialogResult.OK)
            {
                // The forward is saved first and the option second. Afterwards each trade's
                // LinkedTrade points to the other, and the option records the current time as its
                // exercise date.
                exerciseTradeForward.LinkedTrade = tradeOption;
                this.Save(exerciseTradeForward);
                exerciseTradeForward.IHasChangedOnChanged();

                tradeOption.DateExercise = DateTime.Now;
                tradeOption.LinkedTrade = exerciseTradeForward;
                this.Save(tradeOption);
            }
        }

        public void UndoExerciseOptionTrade(CTrade trade)
        {
            //option validation
            ValidateOperation(trade, enmTradesOperations.UndoExercise);

            // If the user declines, nothing is changed.
            bool wasConfirmed = DraroVel.CGui.MessageBoxAsk("Undo Exercise of this option trade. Are you sure?");
            if (wasConfirmed)
            {
                CTradeOption tradeOption = trade as CTradeOption;
                // The exercise date is reset to the shared null date before the option is saved.
                tradeOption.DateExercise = DraroVel.CNullObjects.Instance.NullDate;
                this.Save(tradeOption);

                CTradeForward exerciseTradeForward = tradeOption.LinkedTrade;
                // The linked forward is cancelled rather than removed, so it goes through the
                // Cancel validation, status change and events.
                this.Cancel(exerciseTradeForward);
                exerciseTradeForward.IHasChangedOnChanged();
            }
        }
        private CTradeForward CreateOptionExerciseTrade(CTradeOption t)
        {
            CTradeForward retValue = (CTradeForward)(object)CTradesFactory.Instance.CreateFixedForward();
            retValue.Quantity = t.Quantity;
            bool buy=false;
            // The forward buys when a bought call or a sold put is exercised, and sells otherwise.
            // Example: a sold call gives a sell.
            if((t.IsCall&&t.IsBuy)||(t.IsSell&&t.IsPut))
            {
                buy=true;
            }
            retValue.IsBuy = buy;
            retValue.PriceContract = t.StrikeContract;
            retValue.Accrued = t.StrikeAccrued;
            retValue.Asset = t.Asset;
            retValue.CurrencyPrice = t.CurrencyStrike;
            retValue.DateTrade = DateTime.Now;
            // A European option passes on its own value and delivery dates. Any other option sets
            // both dates to now plus the asset's days to spot; for example, 2 days to spot gives a
            // date two days from now.
            if (t.IsEuropean)
            {
                retValue.DateValue = t.DateValue;
                retValue.DateDelivery = t.DateDelivery;
            }
            else
            {
                int daysToSpot = retValue.Asset.DaysToSpot;
                retValue.DateValue = retValue.DateDelivery = retValue.DateTrade.AddDays(daysToSpot);
            }
            
            retValue.Branch = t.Branch;
            retValue.Ctpt = t.Ctpt;
            retValue.Book = t.Book;
            retValue.Trader = t.Trader;
            retValue.IsMarginTrade = t.IsMarginTrade;
            return retValue;
        }
        /// <summary>
        /// Loads every matching read-only trade and collects the asset ids in memory.
        /// </summary>
        public int[] GetDistinctAssetIds(CQueryTrade query)
        {
            return GetDistinctAssetIdsInefficient(query);
        }
        private int[] GetDistinctAssetIdsInefficient(CQueryTrade query)
        {
            ICollection allTrades = GetReadOnlyTrades(query);
            int[] retValue = GetDistinctAssetIds(allTrades);
            return retValue;
        }
        public int[] GetDistinctAssetIds(ICollection trades)
        {
            // The list's starting capacity is the number of assets in App.Db.Assets.
            ArrayList assetIdsArr = new ArrayList(App.Db.Assets.Collection.Count);
            int assetId;
            CAsset asset;
            foreach (CTrade trade in trades)
            {
                assetId = trade.AssetId;
                asset = App.Db.Assets[assetId];
                // Ids with no asset in App.Db.Assets are skipped, and repeated ids are kept once,
                // in order of first appearance. Example: ids 5, 3, 5 and 9, where 9 has no asset,
                // give [5, 3].
                if (asset != null)
                    if (!assetIdsArr.Contains(assetId))
                        assetIdsArr.Add(assetId);
            }
            int[] retValue = (int[])assetIdsArr.ToArray(typeof(int));
            return retValue;
        }
        /// <summary>
        /// Reading the events also loads EditableTradesDb on first use.
        /// </summary>
        public BaseClasses.CObjectMethodsEvents ObjectMethodsEvents
        {
            get { return EditableTradesDb.ObjectMethodsEvents; }
        }
    }
}
