using System;

namespace Raldevel.Trades
{
	/// <summary>
	/// Tells whether an operation (enmTradesOperations) may be performed on a trade, asking the type
	/// info registered for the trade's type, and refuses the operations it does not allow.
	/// </summary>
	public class CTradeOperationsRights
	{
		private static CTradeOperationsRights Instance_;

		private CTradeOperationsRights()
		{
		}

		/// <summary>
		/// Lazily created single instance, reached only through this property.
		/// </summary>
		public static CTradeOperationsRights Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CTradeOperationsRights();
				return Instance_;
			}
		}

		public bool CanPerformOperation(CTrade trade, string operation)
		{
			string description = "";
			return CanPerformOperation(trade, operation, ref description);
		}

		/// <summary>
		/// description receives the reason given by the type info, if it gives one.
		/// </summary>
		public bool CanPerformOperation(CTrade trade, string operation, ref string description)
		{
			CTradeTypeInfo typeInfo = CTradesManager.Instance.GetTypeInfo(trade);
			bool result;
			if (operation == enmTradesOperations.Save) result = typeInfo.CanPerformOperationSave(trade, ref description);
			else if (operation == enmTradesOperations.Draft) result = typeInfo.CanPerformOperationDraft(trade, ref description);
			else if (operation == enmTradesOperations.Cancel) result = typeInfo.CanPerformOperationCancel(trade, ref description);
			else if (operation == enmTradesOperations.Undo) result = typeInfo.CanPerformOperationUndo(trade, ref description);
			else if (operation == enmTradesOperations.Confirm) result = typeInfo.CanPerformOperationConfirm(trade, ref description);
			else if (operation == enmTradesOperations.Exercise) result = typeInfo.CanPerformOperationExercise(trade, ref description);
			else if (operation == enmTradesOperations.UndoExercise) result = typeInfo.CanPerformOperationUndoExercise(trade, ref description);
			else throw new ArgumentException("Unknown trade operation '" + operation + "'.");
			return result;
		}

		/// <summary>
		/// Throws a user exception with the reason when the trade does not allow the operation.
		/// </summary>
		public void ValidateOperation(CTrade trade, string operation)
		{
			string description = "";
			if (!CanPerformOperation(trade, operation, ref description))
			{
				string message = string.Format("The operation '{0}' can't be performed on the trade {1} with status '{2}'.",
					operation, trade.Id, trade.Status);
				if (description != null && description.Length > 0)
					message += " " + description;
				throw DraroVel.Validation.CExceptionsFactory.Instance.CreateUserException(message, null);
			}
		}
	}
}
