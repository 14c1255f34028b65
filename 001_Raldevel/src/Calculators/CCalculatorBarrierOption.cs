using StructuredProducts;
using Settings;
using Trades;

namespace Calculators
{
    /// <summary>
    /// Barrier option calculator. The barrier is checked on the monitoring dates only.
    /// </summary>
    public class CCalculatorBarrierOption : CCalculatorPathDependentOptionBase
    {
        public CCalculatorBarrierOption()
            : base()
        {
        }

        private CTradeBarrierOption.enmKnockType KnockType_ = CTradeBarrierOption.enmKnockType.KnockIn;
        public CTradeBarrierOption.enmKnockType KnockType
        {
            get { return KnockType_; }
            set
            {
                KnockType_ = value;
                CalculateOrResetCalculation();
            }
        }

        private CTradeBarrierOption.enmUpDown UpDown_ = CTradeBarrierOption.enmUpDown.Up;
        public CTradeBarrierOption.enmUpDown UpDown
        {
            get { return UpDown_; }
            set
            {
                UpDown_ = value;
                CalculateOrResetCalculation();
            }
        }

        private double Barrier_ = 100;
        public double Barrier
        {
            get { return Barrier_; }
            set
            {
                if (value <= 0)
                    throw new DraroVel.Validation.UserException("The barrier must be a positive number.");
                Barrier_ = value;
                CalculateOrResetCalculation();
            }
        }

        private double Rebate_;
        public double Rebate
        {
            get { return Rebate_; }
            set
            {
                if (value < 0)
                    throw new DraroVel.Validation.UserException("The rebate must be a positive number.");
                Rebate_ = value;
                CalculateOrResetCalculation();
            }
        }

        public override string TypeDescription
        {
            get { return "Barrier Option"; }
        }
        public override string HelpDescription
        {
            get { return "The calculator calculates the value and greeks of a Barrier Option using Monte Carlo simulation. The barrier is checked on an arbitrary set of monitoring dates."; }
        }
        protected override CPathDependentOptionPayoff Payoff
        {
            get
            {
                CBarrierOptionPayoff p = new CBarrierOptionPayoff();
                p.IsKnockIn = KnockType == CTradeBarrierOption.enmKnockType.KnockIn;
                p.IsUp = UpDown == CTradeBarrierOption.enmUpDown.Up;
                p.Barrier = Barrier;
                p.Rebate = Rebate;
                return p;
            }
        }

        protected override CPropertyInfoCollection ParametersPropertiesInfo
        {
            get
            {
                var parametersPropertiesInfo = base.ParametersPropertiesInfo;
                CPropertyInfo after = parametersPropertiesInfo.GetPropertyInfo("AmericanEuropean");
                // Each row goes right after the previous one, so they keep this order after AmericanEuropean.
                foreach (CPropertyInfo info in new CPropertyInfo[] {
                    new CPropertyInfo("KnockType", "Knock Type", "Indicates whether the option is knocked in or knocked out when the barrier is crossed.", new string[] { ParametersCategoryName }, true, typeof(CTradeBarrierOption.enmKnockType)),
                    new CPropertyInfo("UpDown", "Up / Down", "Indicates whether the barrier is crossed from below (up) or from above (down).", new string[] { ParametersCategoryName }, true, typeof(CTradeBarrierOption.enmUpDown)),
                    new CPropertyInfo("Barrier", "Barrier", "The barrier level checked on the monitoring dates.", new string[] { ParametersCategoryName }, true, typeof(double)),
                    new CPropertyInfo("Rebate", "Rebate", "The rebate paid when the option is knocked out or never knocked in.", new string[] { ParametersCategoryName }, true, typeof(double)) })
                {
                    parametersPropertiesInfo.AddAfter(info, after);
                    after = info;
                }
                return parametersPropertiesInfo;
            }
        }
    }
}
