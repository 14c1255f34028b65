/*
 * Asian option trade that adds an average property and an averaging type to the path-dependent
 * option base. XPO persists it in its parent class's table. Its payoff object is built by the
 * Asian MV calculator from these two settings and then completed by the base class's
 * SetupPdoPayoff.
 */
using StructuredProducts;

namespace Trades
{
	/// <summary>
	/// Only members declared here are persisted by this class's mapping; the two private fields
	/// carry explicit column names.
	/// </summary>
	[DevExpress.Xpo.DefaultMembersPersistence(DevExpress.Xpo.DefaultMembersPersistence.OnlyDeclared)]
	[DevExpress.Xpo.MapInheritance(DevExpress.Xpo.MapInheritanceType.ParentTable)]
	public class CTradeAsianOption: CTradePathDependentOption
	{
		#region enmAverageProperty enum

		/// <summary>
		/// Price, shown as Fixed Strike, sets the payoff's IsAveragePrice flag; Strike, shown as
		/// Floating Strike, clears it.
		/// </summary>
		public enum enmAverageProperty
		{
			[BaseClasses.DisplayName("Fixed Strike")]
			Price = 0,

			[BaseClasses.DisplayName("Floating Strike")]
			Strike = 1,
		}
		#endregion

		#region enum enmAveragingType
		/// <summary>
		/// Arithmetic sets the payoff's IsArithmeticAverage flag; Geometric clears it.
		/// </summary>
		public enum enmAveragingType
		{
			Arithmetic = 0,
			Geometric = 1
		}
		#endregion

		[DevExpress.Xpo.Persistent("AverageProperty")]
			private enmAverageProperty AverageProperty_;

		[DevExpress.Xpo.Persistent("AveragingType")]
			private enmAveragingType AveragingType_;

		#region class enmTradeAsianOptionProperties

		/// <summary>
		/// Property-name constants; GetValues collects them by reflection over this class.
		/// </summary>
		public class enmTradeAsianOptionProperties: enmTradePathDependentOptionProperties
		{
			#region Methods
			
			public static new string[] GetValues() 
			{
				return BaseClasses.Functions.ReflectionFunctions.GetStringEnumValues(typeof(enmTradeAsianOptionProperties));
			}
			
			#endregion			

			#region Properties

			public static string AverageProperty = "AverageProperty";
			public static string AveragingType = "AveragingType";

			#endregion
		}
		#endregion

		#region Constructors and Destructor
		public CTradeAsianOption()
		{
		}

		#endregion

		#region ITrade Members

		public override string Description => "Asian Option";

		#endregion

		#region Pricing

		public override StructuredProducts.CPathDependentOptionPayoff PdoPayoff
		{
			get 
			{
				// A fresh payoff is created on every read.
				CPathDependentOptionPayoff payoff = CTradeAsianOptionMvCalculator.Instance.GetPayoff(this);
				SetupPdoPayoff(payoff);
				return payoff;
			}
		}
		#endregion


		#region Data members

		public enmAverageProperty AverageProperty
		{
			get => AverageProperty_;
			set => AverageProperty_ = value;
		}

		public enmAveragingType AveragingType
		{
			get => AveragingType_;
			set => AveragingType_ = value;
		}

		#endregion
	}
}
