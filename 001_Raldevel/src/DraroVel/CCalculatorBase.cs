using System;

namespace DraroVel
{
	/// <summary>
	/// Template for a calculation: reset, validate, PerformCalculation, then notify. Derived
	/// classes supply only PerformCalculation.
	/// </summary>
	public abstract class CCalculatorBase : BaseClasses.IHasChangedEvent
	{ 
		// Public events 
		#region Public events
		public event System.EventHandler Changed;
		protected void OnChanged()
		{
			if (Changed != null)
				Changed(this, System.EventArgs.Empty);
		}

		public event System.EventHandler CalculationResultsChanged;
		protected void OnCalculationResultsChanged()
		{
			if (CalculationResultsChanged != null)
				CalculationResultsChanged(this, System.EventArgs.Empty);
			OnChanged();
		}

		public event System.EventHandler CalculationFinished;
		/// <summary>
		/// Events cascade: CalculationFinished, then CalculationResultsChanged, then Changed. Each
		/// completed run therefore raises all three.
		/// </summary>
		protected void OnCalculationFinished()
		{
			if (CalculationFinished != null)
				CalculationFinished(this, System.EventArgs.Empty);
			OnCalculationResultsChanged();
		}

		#endregion

		#region Calculation members
		/// <summary>
		/// Indicates whether the calculation is in process.
		/// </summary>
		private bool IsCalculating_ = false;
		public bool IsCalculating
		{
			get { return IsCalculating_; }
		}

		/// <summary>
		/// Indicates whether the calculations will be performed automatically as soon
		/// as any of the inputs change.
		/// </summary>
		private bool AutoCalculate_ = true;
		public bool AutoCalculate
		{
			get { return AutoCalculate_; }
			set { AutoCalculate_ = value; }
		}

		/// <summary>
		/// Indicates whether the calculation will be performed in a separate thread.
		/// </summary>
		private bool IsAsynchronous_ = false;
		public bool IsAsynchronous
		{
			get { return IsAsynchronous_; }
			set { IsAsynchronous_ = value; }
		}

		/// <summary>
		/// Indicates whether the calculation has been stopped in the middle.
		/// </summary>
		private bool IsStopped_ = false;
		public bool IsStopped
		{
			get { return IsStopped_; }
			set { IsStopped_ = value; }
		}

		/// <summary>
		/// The calculation's result.
		/// </summary>
		protected double CalculationResult_ = double.NaN;
		public double CalculationResult
		{
			get { return CalculationResult_; } 
		}

		/// <summary>
		/// The exception which occured during the last calculation.
		/// </summary>
		private System.Exception CalculationException_ = null;
		public System.Exception CalculationException
		{
			get { return CalculationException_; }
		}

		/// <summary>
		/// The message related to the exception which occured during the last calculation.
		/// </summary>
		public virtual string CalculationMessage
		{
			get 
			{ 
				string message = "";
				if (CalculationException != null)
					message = DraroVel.Validation.UserException.GetExceptionUserMessage(CalculationException);
				return message;
			}
		}

		/// <summary>
		/// The operation log associated with the last calculation. 
		/// </summary>
		private Log.COperationLogSimple OperationLog_ = null;
		public Log.COperationLogSimple OperationLog
		{
			get
			{
				// Created lazily. ResetCalculation replaces it on every run.
				if (OperationLog_ == null)
					OperationLog_ = new Log.COperationLogSimple();
				return OperationLog_;
			}
		}

		/// <summary>
		/// The time of the last running of the Calculate method.
		/// </summary>
		private DateTime LastUpdated_ = CNullObjects.Instance.NullDate;
		public DateTime LastUpdated
		{
			get { return LastUpdated_; }
		}

		/// <summary>
		/// Returns the value of the LastUpdated property as a string.
		/// </summary>
		public string LastUpdatedString
		{
			get
			{
				string lastUpdatedString;
				if (CNullObjects.Instance.IsNull(LastUpdated))
					lastUpdatedString = "Never";
				else
					lastUpdatedString = LastUpdated.ToString();
				return lastUpdatedString;
			}
		}

		public CCalculatorBase()
		{

		}

		/// <summary>
		/// Latches up the user inputs and performs the calculation.
		/// </summary>
		public void Calculate()
		{
			// Perform the calculation in a separate thread or directly.
			if (IsAsynchronous)
			{
				// Handlers of the events raised at the end run on this worker thread.
				System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(DoCalculate));
				thread.Start();
			}
			else
				DoCalculate();
		}

		/// <summary>
		/// Performs the calculation. Performs a full calculation algorithm,
		/// which includes resetting previous results, validating the inputs,
		/// performing the actual calculation, and displaying the results. 
		/// </summary>
		private void DoCalculate()
		{
			// A call made while a calculation is running is dropped, not queued.
			if (IsCalculating) 
				return;
			try
			{
				IsCalculating_ = true;
				IsStopped = false;
				// Reset comes before validation, so a failed validation leaves NaN results and no
				// stale exception.
				ResetCalculation();
				ThrowValidationExceptionIfNeeded();
				PerformCalculation();
			}
			catch (System.Exception exception)
			{
				// The exception is stored after the reset has cleared the old one, and
				// CalculationMessage reads it.
				ErrorDuringCalculationOccured(exception);
			}
			finally
			{
				// This runs on failure too, so LastUpdated and CalculationFinished reflect failed
				// runs as well.
				IsStopped = IsCalculating_ = false;
				LastUpdated_ = System.DateTime.Now;
				OnCalculationFinished();
			}
		}

		/// <summary>
		/// Processes the algorithm encountering an internal error.
		/// </summary>
		/// <param name="e">The exception during the calculation.</param>
		protected virtual void ErrorDuringCalculationOccured(System.Exception e)
		{
			// Debugging information.
			CGui.Exception(e);

			// Save the exception occurred.
			CalculationException_ = Validation.CExceptionsFactory.Instance.GetInformativeException(e);
		}

		/// <summary>
		/// Performs the actual algorithm.
		/// </summary>
		protected abstract void PerformCalculation();

		/// <summary>
		/// Resets the results of the algorithm.
		/// </summary>
		protected virtual void ResetCalculation()
		{
			CalculationResult_ = double.NaN;
			CalculationException_ = null;
			OperationLog_ = new Log.COperationLogSimple();
		}

		public void CalculateIfNeeded()
		{
			// Calculate if needed.
			if (AutoCalculate)
				Calculate();
		}

		/// <summary>
		/// Unlike CalculateIfNeeded, this clears stale results when AutoCalculate is off.
		/// </summary>
		public void CalculateOrResetCalculation()
		{
			// Calculate or reset the calculations.
			if (AutoCalculate)
				Calculate();
			else
				ResetCalculation();
		}

		/// <summary>
		/// Throws a validation exception if the input is invalid.
		/// Makes sense only if the calculator implements the IValidation interface.
		/// </summary>
		protected virtual void ThrowValidationExceptionIfNeeded()
		{
			// Calculators that do not implement IValidation skip input validation here.
			if (this is DraroVel.Validation.IValidation)
			{
				DraroVel.Validation.CValidationException.ThrowValidationExceptionIfNeeded((DraroVel.Validation.IValidation)this);
			}
		}
		#endregion

	}
}
