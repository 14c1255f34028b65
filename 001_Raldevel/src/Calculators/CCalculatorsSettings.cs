/*
 * Holds one shared set of default Monte Carlo and market-data settings for calculators, reached
 * through the lazily created Instance. Numeric setters reject out-of-range input with a
 * UserException. The setters for the simulation type and the two debug flags raise
 * UpdatePropertiesInfo when the value actually changes. GetPropertiesInfo reads those same three
 * values, plus an application-wide debug switch, to decide which properties are offered for
 * editing, so a listener can rebuild its list after such a change.
 */
using System;
using Raldevel;
using DraroVel.Validation;
using Settings;
using DraroVel;
using DraroVel.Formats;

namespace Calculators
{
	/// <summary>
	/// Summary description for CCalculatorsSettings.
	/// </summary>
    public class CCalculatorsSettings : Raldevel.CSettingsSimple, IPropertiesInfo, IUpdatePropertiesInfo, DbCollection.IPersistentInfo
	{
		#region Singleton Pattern

        /// <summary>
        /// Created on the first read of Instance and reused afterwards; the private constructor
        /// keeps other code from making a second copy.
        /// </summary>
        private static CCalculatorsSettings Instance_;

		public static CCalculatorsSettings Instance
		{
			get
			{
                if (Instance_ == null)
                    Instance_ = new CCalculatorsSettings();
                return Instance_;
			}
		}

		#endregion

		#region Constructor

		private CCalculatorsSettings()
		{
		}

		#endregion

		#region Properties

        /// <summary>
        /// Defaults to Manual, and its value decides which iteration properties GetPropertiesInfo
        /// returns, which is why the setter raises the event.
        /// </summary>
        private enmMonteCarloSimulationType MonteCarloSimulationType_ = enmMonteCarloSimulationType.Manual;
        public enmMonteCarloSimulationType MonteCarloSimulationType
		{
			get
			{
				return MonteCarloSimulationType_;
			}
			set
			{
                // Because of the equality check, assigning the current value again raises no
                // event.
                if (MonteCarloSimulationType_!=value)
                {
				    MonteCarloSimulationType_ = value;
                    OnUpdatePropertiesInfo();
                }
			}
		}
        
		private int MaxIterationsNumber_ = 100000;
		public int MaxIterationsNumber
		{
			get
			{
				return MaxIterationsNumber_;
			}
			set
			{
				// Zero and negative counts are rejected; the default is 100000.
				if (value <= 0)
					throw new UserException("The iterations number must be positive.");
                MaxIterationsNumber_ = value;
			}
		}

		private int IterationsNumberStep_ = 1000;
		public int IterationsNumberStep
		{
			get
			{
				return IterationsNumberStep_;
			}
			set
			{
				if (value < 100)
					throw new UserException("The iterations number step must be greater than 100.");
                IterationsNumberStep_ = value;
			}
		}

		private double IterationsEpsilon_ = 0.01;
		public double IterationsEpsilon
		{
			get
			{
				return IterationsEpsilon_;
			}
			set
			{
				if (value <= 0)
					throw new UserException("The iterations epsilon must be positive.");
                IterationsEpsilon_ = value;
			}
		}

		private enmSimulationEpsilonType IterationsEpsilonType_ = enmSimulationEpsilonType.Absolute;
		public enmSimulationEpsilonType IterationsEpsilonType
		{
			get
			{
				return IterationsEpsilonType_;
			}
			set
			{
                // Unlike the simulation type, this setter raises no event, since the property list
                // built by GetPropertiesInfo does not depend on its value.
                IterationsEpsilonType_ = value;
			}
		}

		private double DefaultPrice_ = 100;
		public double DefaultPrice
		{
			get
			{
				return DefaultPrice_;
			}
			set
			{
				// The three market defaults follow the same rule: each must be strictly positive,
				// so zero is refused too.
				if (value <= 0)
					throw new UserException("The price must be a positive number.");
                DefaultPrice_ = value;
			}
		}

		private double DefaultRate_ = 0.1;
		public double DefaultRate
		{
			get
			{
				return DefaultRate_;
			}
			set
			{
				if (value <= 0)
					throw new UserException("The interest rate must be a positive number.");
                DefaultRate_ = value;
			}
		}

		private double DefaultVolatility_ = 0.3;
		public double DefaultVolatility
		{
			get
			{
				return DefaultVolatility_;
			}
			set
			{
				if (value <= 0)
					throw new UserException("The volatility must be a positive number.");
                DefaultVolatility_ = value;
			}
		}

	    private bool UseAssets_ = false;
	    public bool UseAssets
        {
            get { return UseAssets_; }
            set
            {
                // Both debug flags raise the event on change because each one hides or shows whole
                // groups in GetPropertiesInfo.
                if (UseAssets_ != value)
                {
                    UseAssets_ = value;
                    OnUpdatePropertiesInfo();
                }
            }
        }

        private bool UseSimulationType_ = false;
        public bool UseSimulationType
	    {
            get { return UseSimulationType_; }
            set
            {
                if (UseSimulationType_ != value)
                {
                    UseSimulationType_ = value;
                    OnUpdatePropertiesInfo();
                }
            }
	    }
        #endregion

        #region IPropertiesInfo Members
        public CPropertyInfoCollection PropertiesInfo
        {
            get
            {
                // The editor's list always passes showAll, so with UseSimulationType on, every
                // Monte Carlo entry appears whatever the current type is.
                return GetPropertiesInfo(true);
            }
        }

        public CPropertyInfoCollection GetPropertiesInfo(bool showAll)
        {
            CPropertyInfoCollection result = new CPropertyInfoCollection();
            string groupName = "Default Monte Carlo Settings";

            // The simulation type selector itself is offered only when UseSimulationType is set.
            if (UseSimulationType)
                    result.Add("MonteCarloSimulationType", "Monte Carlo Simulation Type", "Indicates the default Monte Carlo simulation type: Manual (the simulation ends after performing all the iterations) or Smart (the simulation is stopped automatically when the result is exact enough).", groupName,typeof(enmMonteCarloSimulationType), true);

            // Example: with type Manual and UseSimulationType off, this gives Iterations Number
            // plus Iterations Number Step. Type Smart with the same flags gives the step and both
            // epsilon entries instead. With showAll and UseSimulationType both true, all five
            // appear.
            if (this.MonteCarloSimulationType == enmMonteCarloSimulationType.Manual || (showAll && UseSimulationType)) result.Add("MaxIterationsNumber", "Iterations Number", "The default number of iterations that will be performed during the Monte Carlo simulation.", groupName,typeof(int), true);
            result.Add("IterationsNumberStep", "Iterations Number Step", "The default frequency of updating of the calculation results.", groupName,typeof(int), true);
            if (this.MonteCarloSimulationType == enmMonteCarloSimulationType.Smart || (showAll && UseSimulationType))
            {
                result.Add("IterationsEpsilon", "Iterations Epsilon", "", groupName,typeof(double), true);
                result.Add("IterationsEpsilonType", "Iterations Epsilon Type", "", groupName,typeof(enmSimulationEpsilonType), true);
            }

            // The market defaults are editable only while UseAssets is off; turning it on removes
            // the whole Default Market Data group.
            if (!UseAssets)
            {
                groupName = "Default Market Data";
                result.Add("DefaultPrice", "Default Price", "The default value of the base asset price used in calculators.", groupName, typeof(double), true);
                result.Add("DefaultRate", "Default Risk-Free % Rate", "The default value of the risk-free interest rate used in calculators.", groupName, typeof(double), true, CFormats.Instance.Percent);
                result.Add("DefaultVolatility", "Default Volatility", "The default value of volatility used in calculators.", groupName, typeof(double), true, CFormats.Instance.Percent);                
            }

            // The two debug flags are exposed only when the application's debug settings switch is
            // on.
            if (App.ApplicationSettings.MiscSettings.ShowDebugSettings)
            {
                groupName = "Debug Settings";
                result.Add("UseAssets", "Use Assets", "",groupName, typeof (bool), true);
                result.Add("UseSimulationType", "Use Simulation Type", "", groupName, typeof (bool), true);
            }
            return result;
        }
        #endregion

        #region CSettingsSimple members

        public string[] PropertiesToSave
        {
            get
            {
                // Each string matches the name of a property declared in this class, and all ten
                // properties are listed, including the two debug flags.
                string[] result = new string[]
					{
					    "MonteCarloSimulationType",
						"MaxIterationsNumber",
						"IterationsNumberStep",
						"IterationsEpsilon",
						"IterationsEpsilonType",
						"DefaultPrice",
						"DefaultRate",
					    "DefaultVolatility",
					    "UseAssets",
					    "UseSimulationType"
					};
                return result;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for UpdatePropertiesInfo; the explicit add and remove accessors combine
        /// handlers into it and remove them from it.
        /// </summary>
        private EventHandler cv;
        public event EventHandler UpdatePropertiesInfo
        {
            add { cv += value; }
            remove { cv -= value; }
        }
        protected void OnUpdatePropertiesInfo()
        {
            // Any exception from a handler is caught and passed to CGui.Exception, so a failing
            // subscriber does not propagate out of the property setter that raised the event.
            try
            {
                if (cv != null)
                    cv(this, System.EventArgs.Empty);
            }
            catch (Exception ex)
            {
                CGui.Exception(ex);
            };
        }

        #endregion

        public override string ToString()
        {
            return "Calculator Settings";
        }
    }
}
