/*
 * Registers CTradeForward under the name "Forward" as a lazily created singleton and answers
 * type-specific questions for it. These cover how to create a trade and its form, the extra
 * "Linked Trade ID" column, whether cancel and undo are allowed, and which properties may be
 * edited. Trades linked to an option are locked: undo is refused, cancel depends on the option not
 * being exercised, and no property can be edited.
 */
namespace Raldevel.Trades
{
	using System.Windows.Forms;

	using Raldevel;

	/// <summary>
	/// Summary description for TradeForwardTypeInfo.
	/// </summary>
	public class CTradeForwardTypeInfo : CTradeTypeInfo
	{
		#region Static Members.

		private static CTradeForwardTypeInfo Instance_;

		#endregion Static Members.
		
		#region Constructors.

		/// <summary>
		/// Setup runs from the constructor, so Properties already holds the linked trade column
		/// when Instance returns.
		/// </summary>
		private CTradeForwardTypeInfo() : base(typeof(CTradeForward), "Forward") { Setup(); }

		#endregion Constructors.

		#region Properties.

		public static CTradeForwardTypeInfo Instance 
		{ 
			get 
			{ 
				if (Instance_ == null) Instance_ = new CTradeForwardTypeInfo(); 
				return Instance_; 
			} 
		}

		#endregion Properties.
		
		#region Methods.

		public override void Setup()
		{
			base.Setup();
			Properties.Add(new CTradePropertyInfo("ShownLinkedTrade", "Linked Trade ID", typeof(string)));
		}

		public override CTrade CreateTrade()
		{
			return CTradesFactory.Instance.CreateFixedForward();
		}

		public override Form CreateForm(CTrade trade)
		{
			Form Form = new frmTrade(trade, false);
			return Form;
		}

		public override bool CanPerformOperationCancel(CTrade trade, ref string description)
		{
			bool CanPerform = base.CanPerformOperationCancel(trade, ref description);
			CTradeForward Forward = trade as CTradeForward;
			// Cancel is allowed only if the base allows it and any linked option has not been
			// exercised.
			if (Forward != null && Forward.LinkedTrade != null)
				CanPerform = CanPerform && !Forward.LinkedTrade.IsExercised();
			return CanPerform;
		}

		public override bool CanPerformOperationUndo(CTrade trade, ref string description)
		{
			bool CanPerform = base.CanPerformOperationUndo(trade, ref description);
			CTradeForward Forward = trade as CTradeForward;
			// A trade linked to an option can never be undone, whatever the base returns.
			if (Forward != null && Forward.LinkedTrade != null)
				CanPerform = false;
			return CanPerform;
		}

		/// <summary>
		/// Gets the properties rights for the forward.
		/// </summary>
		/// <param name="trade">The CTrade argument.</param>
		/// <returns>Properties rights.</returns>
		public override DraroVel.CPropertiesRights GetPropertiesRights(CTrade trade)
		{
			DraroVel.CPropertiesRights Rights = GetPropertiesRightsForward();
			CTradeForward Forward = trade as CTradeForward;

            // Confirmed status is checked first, so a confirmed linked trade gets the confirmed
            // message; either case locks every property.
            if (Forward.TradeStatus == enmTradesStatuses.Confirmed)
            {
                Rights.GeneralDescription = "The trade is confirmed. None of its proeprties can be edited.";
                Rights.SetForAll(false);
            }
		    else if (Forward.LinkedTrade != null)
            {
                Rights.GeneralDescription = "The trade is an exercised trade of option. None of its proeprties can be edited.";
                Rights.SetForAll(false);
            }
		    return Rights;
		}

		private DraroVel.CPropertiesRights GetPropertiesRightsForward()
		{
			DraroVel.CPropertiesRights Rights = new DraroVel.CPropertiesRights();
			// Every forward property name starts editable. Status and Payment are then locked, and
			// the cash-settlement entries are removed from the rights entirely.
			string[] Properties = CTradeForward.enmTradeForwardProperties.GetValues();
			Rights.Add(Properties, true);
			Rights.Set(CTrade.enmTradeProperties.Status, false);
			Rights.Set(CTrade.enmTradeProperties.Payment, false);
			Rights.RemoveRange(new string[]
			{
				"DateCsFixing",
				"IsCsTrade",
                "WasCashSettled"
			});
			return Rights;
		}
		public DraroVel.CPropertiesRights GetPropertiesRightsExerciseForwardTrade()
		{
			// Rights for exercising: the forward rights, with IsBuy, Asset, Ctpt, PriceContract
			// and Quantity also locked.
			DraroVel.CPropertiesRights Rights = GetPropertiesRightsForward();
			Rights.Set("IsBuy", false);
			Rights.Set("Asset", false);
			Rights.Set("Ctpt", false);
			Rights.Set("PriceContract", false);
			Rights.Set("Quantity", false);
			return Rights;
		}

		#endregion Methods.
	}
}
