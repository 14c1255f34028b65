namespace Raldevel.Trades
{
	/// <summary>
	/// Operations that can be performed on a trade, named as strings like CTrade.enmTradeProperties;
	/// CTradeOperationsRights tells whether a trade allows each of them.
	/// </summary>
	public class enmTradesOperations
	{
		public enmTradesOperations() {}
		//--
		public static string Save="Save";
		public static string Draft="Draft";
		public static string Cancel="Cancel";
		public static string Undo="Undo";
		public static string Confirm="Confirm";
		public static string Exercise="Exercise";
		public static string UndoExercise="UndoExercise";
		//--
		/// <summary>
		/// All the operations, in the order the trade forms list their buttons.
		/// </summary>
		public static string[] GetOperations()
		{
			return new string[] {Save,Draft,Cancel,Undo,Confirm,Exercise,UndoExercise};
		}
	}
}
