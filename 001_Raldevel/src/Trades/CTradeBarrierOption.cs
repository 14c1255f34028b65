/*
 * Stores a barrier option trade through XPO in its parent's table, with knock-in or knock-out and
 * up or down flags, a barrier level and a rebate. The payoff is rebuilt on demand by the MV
 * calculator from these fields and then set up by the path-dependent base class. Non-persistent
 * helpers turn the flags into display strings and classify the barrier as European or American
 * from the monitoring dates. A nested class lists the property names as strings.
 */
using System;
using DevExpress.Xpo;
using Raldevel.Trades;
using BaseClasses;
using static BaseClasses.Functions;
using StructuredProducts;
using DbCollection;
using Raldevel;

namespace Trades
{
	[
		DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent),
		MapInheritance(MapInheritanceType.ParentTable),
	]
	public class CTradeBarrierOption : CTradePathDependentOption
	{
		public CTradeBarrierOption()
		{
		}

		#region Properties

		#region CTrades interface

		public override string Description
		{ get { return "Barrier Option"; } }

		/// <summary>
		/// A new payoff is built on every read from the current field values, so changes to the
		/// barrier fields show up in the next payoff; SetupPdoPayoff then applies the base-class
		/// settings to it.
		/// </summary>
		public override CPathDependentOptionPayoff PdoPayoff
		{
			get
			{
				CPathDependentOptionPayoff p = CTradeBarrierOptionMvCalculator.Instance.GetPayoff(this);
				this.SetupPdoPayoff(p);
				return p;
			}
		}
		#endregion

		[DevExpress.Xpo.Persistent("IsKnockIn")]
		private bool IsKnockIn_;
		public bool IsKnockIn
		{
			get { return IsKnockIn_; }
			set { IsKnockIn_ = value; }
		}

		[DevExpress.Xpo.Persistent("IsUp")]
		private bool IsUp_;
		public bool IsUp
		{
			get { return IsUp_; }
			set { IsUp_ = value; }
		}

		[DevExpress.Xpo.Persistent("Barrier")]
		private double Barrier_;
		public double Barrier
		{
			get { return Barrier_; }
			set { Barrier_ = value; }
		}

		[DevExpress.Xpo.Persistent("Rebate")]
		private double Rebate_;
		public double Rebate
		{
			get { return Rebate_; }
			set { Rebate_ = value; }
		}

		#endregion

		#region NonPersistent Properties

		public string KnockTypeString
		{ get { return GetKnockTypeString(this.IsKnockIn); } }
		public static string GetKnockTypeString(bool isKnockIn)
		{ return isKnockIn ? "Knock In" : "Knock Out"; }

		public string UpDownString
		{ get { return GetUpDownString(this.IsUp); } }
		public static string GetUpDownString(bool isUp)
		{ return isUp ? "Up" : "Down"; }

		/// <summary>
		/// The barrier is European only when there is exactly one monitoring date and its date part
		/// equals the expiry date. For example, one date on expiry gives true, while two dates or
		/// one earlier date gives false. With an empty list the first test fails before any
		/// indexing.
		/// </summary>
		public bool IsEuropeanBarrier
		{
			get
			{
				bool res = (MonitoringDates.Count == 1) && ((CXpoDateTime)MonitoringDates[0]).DateTime.Date == DateExpiry.Date;
				return res;
			}
		}

		public string BarrierStyleString
		{ get { return IsEuropeanBarrier ? "European" : "American"; } }


		#endregion

		#region Enumeration

		public enum enmKnockType
		{
			[DisplayName("Knock-In")]KnockIn,
			[DisplayName("Knock-Out")]KnockOut,
		}

		public enum enmUpDown
		{
			Up,
			Down,
		}

		/// <summary>
		/// The new modifier hides the base class's nested class of the same name. This version adds
		/// this trade's property names, and GetValues hands the type to ReflectionFunctions.
		/// </summary>
		new public class enmTradeBarrierOptionProperties : enmTradePathDependentOptionProperties
		{
			public static string IsKnockIn = "IsKnockIn";
			public static string IsUp = "IsUp";
			public static string Barrier = "Barrier";
			public static string Rebate = "Rebate";

			public static string IsEuropeanBarrier = "IsEuropeanBarrier";
			public static string[] GetValues()
			{ return ReflectionFunctions.GetStringEnumValues(typeof(enmTradeBarrierOptionProperties)); }
		}

		#endregion

	}
}
