/*
 * Prices lookback options by Monte Carlo on top of the shared path-dependent calculator. The
 * strike type decides which payoff object the base calculation gets and whether the Strike
 * parameter row is shown. Changing the type refreshes the property rows and then recalculates.
 */
using System;
using System.Collections.Generic;

using BaseClasses;
using DbCollection;
using Settings;
using StructuredProducts;
using Trades;
using DraroVel;

namespace Calculators
{
    public class CCalculatorLookbackOption : CCalculatorPathDependentOptionBase
    {
        public CCalculatorLookbackOption()
            : base()
        {
        }

        private CTradeLookbackOption.enmStrikeType StrikeType_ = CTradeLookbackOption.enmStrikeType.Fixed;
        public CTradeLookbackOption.enmStrikeType StrikeType
        {
            get { return StrikeType_; }
            // An unchanged value does nothing. A real change rebuilds the property rows first,
            // since the Strike row depends on it, and then reruns or resets the calculation.
            set
            {
                if (StrikeType_ != value)
                {
                    StrikeType_ = value;

                    OnUpdatePropertiesInfo();
                    CalculateOrResetCalculation();
                }
            }
        }

        public override string TypeDescription
        {
            get { return "Lookback Option"; }
        }
        public override string HelpDescription
        {
            get { return "The calculator calculates the value and greeks of a Lookback Option using Monte Carlo simulation. The lookback option can have an arbitrary set of monitoring dates."; }
        }
        /// <summary>
        /// A new payoff is created on every read. Only IsFixedStrike is set here, and the base
        /// calculator fills in call/put, strike, expiry and monitoring dates before each use.
        /// </summary>
        protected override CPathDependentOptionPayoff Payoff
        {
            get 
            {
                CLookbackOptionPayoff p = new CLookbackOptionPayoff();
                p.IsFixedStrike = StrikeType == CTradeLookbackOption.enmStrikeType.Fixed;
                return p;
            }
        }

        protected override Settings.CPropertyInfoCollection ParametersPropertiesInfo
        {
            get
            {
                var parametersPropertiesInfo = base.ParametersPropertiesInfo;

                // A floating-strike lookback takes its strike from the path, so the fixed Strike
                // row is removed.
                if (StrikeType == CTradeLookbackOption.enmStrikeType.Floating)
                    parametersPropertiesInfo.Remove("Strike");
                // Places the Strike Type row directly after the American/European row in the
                // parameters category.
                parametersPropertiesInfo.AddAfter(new CPropertyInfo("StrikeType", "Strike Type", "Indicates whether the option is a fixed-strike or floating-strike lookback option.", new string[] { ParametersCategoryName }, true, typeof(CTradeLookbackOption.enmStrikeType)), parametersPropertiesInfo.GetPropertyInfo("AmericanEuropean"));
                
                return parametersPropertiesInfo;
            }
        }
    }
}
