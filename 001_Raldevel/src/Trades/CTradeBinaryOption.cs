/*
 * A binary option trade persisted by XPO in its parent's table; when exercised in the money it
 * pays a fixed cash flow, which is stored as Quantity. Its date setters tie value, delivery and
 * expiry into one date, and premium and trade into another. Exercise validates the operation,
 * looks up today's market price and sets ExercisePrice, which recomputes CsPayment. It then stamps
 * the exercise time and saves; UndoExercise resets the same fields and saves. A shared, lazily
 * built constraint list requires the trade date to be on or before expiry.
 */
namespace Trades
{
    using Raldevel;
    using Raldevel.Trades;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using DevExpress.Xpo;
    using DraroVel.Validation;
    using DraroVel;
    using System.Collections.Specialized;

    [MapInheritance(MapInheritanceType.ParentTable)]
    [DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
    public class CTradeBinaryOption : CTradeOption
    {
        #region Members

        /// <summary>
        /// Only declared members are persisted, so this field is stored under the ExercisePrice
        /// column.
        /// </summary>
        [Persistent("ExercisePrice")]
        private double ExercisePrice_;

        /// <summary>
        /// Static, so one constraint dictionary is shared by every binary option.
        /// </summary>
        private static ListDictionary Constraints_;

        #endregion

        #region Life cycle

        public CTradeBinaryOption()
        {
        }

        #endregion

        #region Public methods

        public override string Description
        {
            get
            {
                return "Binary Option";
            }
        }

        public override DateTime DateValue
        {
            get
            {
                return base.DateValue;
            }
            set
            {
                // Setting any of the three dates through this class sets all three, keeping them
                // equal.
                base.DateValue = value;
                base.DateDelivery = value;
                base.DateExpiry = value;
            }
        }

        public override DateTime DateDelivery
        {
            get
            {
                return base.DateDelivery;
            }
            set
            {
                base.DateValue = value;
                base.DateDelivery = value;
                base.DateExpiry = value;
            }
        }

        public override DateTime DateExpiry
        {
            get
            {
                return base.DateExpiry;
            }
            set
            {
                base.DateValue = value;
                base.DateDelivery = value;
                base.DateExpiry = value;
            }
        }

        public override DateTime DatePremium
        {
            get
            {
                return base.DatePremium;
            }
            set
            {
                // Premium and trade dates are likewise set together.
                base.DatePremium = value;
                base.DateTrade = value;
            }
        }

        public override DateTime DateTrade
        {
            get
            {
                return base.DateTrade;
            }
            set
            {
                base.DatePremium = value;
                base.DateTrade = value;
            }
        }


        /// <summary>
        /// Returns no flows for any date.
        /// </summary>
        public override System.Collections.ICollection Flows(DateTime date)
        {
            return null;
        }

        public override IList<double> GetSpecialPrices()
        {
            // One point just below and one just above Strike, where the payoff jumps between zero
            // and the full cash flow.
            return new double[] { Strike - 0.0001, Strike + 0.0001 };
        }


        public override double PriceFxRate
        {
            get
            {
                return GetPriceFxRate(CurrencyStrike, Asset.CurrencyPricing);
            }
        }
        
        public double CashFlow
        {
            get
            {
                return Quantity;
            }
            set
            {
                Quantity = value;
            }
        }

        public double PremiumPercentOfCashFlow
        {
            get
            {
                // A premium of 50 on a cash flow of 1000 gives 0.05; setting 0.05 stores a premium
                // of 50.
                return PremiumTotal / CashFlow;
            }
            set
            {
                PremiumTotal = CashFlow * value;
            }
        }

        public double ExercisePrice
        {
            get
            {
                return ExercisePrice_;
            }
            set
            {
                // Negative prices are ignored and change nothing.
                if (value >= 0)
                {
                    ExercisePrice_ = value;
                    // A call pays the full CashFlow only when the price is above Strike, and a put
                    // only when it is below; a price equal to Strike pays 0. For a call with
                    // Strike 1.10, CashFlow 1000 and price 1.12, CsPayment becomes 1000.
                    CsPayment = IsCall ? (value > Strike ? CashFlow : 0) : (value < Strike ? CashFlow : 0);
                }
            }
        }

        public object ShownExercisePrice
        {
            get
            {
                return IsExercised() ? (object)ExercisePrice : "Not Exercised";
            }
        }

        public override object ShownCsPayment
        {
            get
            {
                return IsExercised() ? (object)CsPayment : "Not Exercised";
            }
        }

        public void Exercise()
        {
            // Validation runs before any field changes, and the save comes last, after the price,
            // payment and exercise date are set.
            App.Db.TradesService.ValidateOperation(this, enmTradesOperations.Exercise);
            CMarketObjectKey priceKey = CMarketObjectKeyFactory.Instance.CreatePriceKey(AssetId, DateTime.Today, true, CDefaultValues.Instance.DefaultDataset.Id);
            CMarketDataKeys keys = new CMarketDataKeys();
            keys.Add(priceKey);
            CMarketData marketData = App.Db.MarketService.GetMarketData(keys);
            // Without today's price the option is exercised at Strike, which by the rule above
            // gives a payment of 0.
            ExercisePrice = marketData.Dictionary.Contains(priceKey) ? 
                (marketData.GetMarketObject(priceKey)).Middle : Strike;
            DateExercise = DateTime.Now;

            App.Db.TradesService.SaveToDb(this);
        }

        public void UndoExercise()
        {
            App.Db.TradesService.ValidateOperation(this, enmTradesOperations.UndoExercise);
            ExercisePrice = 0;
            // Set after ExercisePrice = 0, because that setter gives a put with a Strike above 0
            // the full cash flow.
            CsPayment = 0;
            DateExercise = CNullObjects.Instance.NullDate;

            App.Db.TradesService.SaveToDb(this);
        }

        public override string ToString()
        {
            // {0} is the separator, so the result reads like "Id | Binary Option | side | Cash
            // Flow 1000 | Price … | Trade … | Expiry …".
            string ret = String.Format("{1}{0}{2}{0}{3}{0}Cash Flow {4}{0}Price {5}{0}Trade {6}{0}Expiry {7}",
                " | ", Id, Description, BuySellString, CashFlow, Price, DateTrade, DateExpiry);
            return ret;
        }

        /// <summary>
        /// Keys of the binary option's validation constraints.
        /// </summary>
        private enum enmConstraints { TradeExpiryDate = 1 }

        public override IDictionary Constraints
        {
            get
            {
                if (Constraints_ == null)
                {
                    Constraints_ = new ListDictionary();
                    // Key 1 holds the rule that DateTrade must be less than or equal to
                    // DateExpiry.
                    Constraints_.Add((int)enmConstraints.TradeExpiryDate, new CConstraintComparer("DateTrade", "DateExpiry", enmOperators.LessEqual));
                }
                return Constraints_;
            }
        }
        #endregion

        public class enmTradeBinaryOptionProperties : enmTradeOptionProperties
        {
            /// <summary>
            /// Returns this class's string values through reflection, for the property names
            /// declared below.
            /// </summary>
            public static string[] GetValues()
            {
                return BaseClasses.Functions.ReflectionFunctions.GetStringEnumValues(typeof(enmTradeBinaryOptionProperties));
            }
            public static string CashFlow = "CashFlow";
            public static string ExercisePrice = "ExercisePrice";
            public static string PremiumPercentOfCashFlow = "PremiumPercentOfCashFlow";
        }
    } // end of class

} // end of namespace
