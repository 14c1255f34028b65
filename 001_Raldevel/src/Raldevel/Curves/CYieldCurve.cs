using System;
using System.Data;
using DbObjects;
using ExcelLink;
using Settings;
using BaseClasses;
using System.Runtime.Serialization;

namespace Raldevel.Curves
{
	/// <summary>
	/// Yield curve is an ordered collection of yield curve points which is true for any inherited curve. Nevertheless,
	/// some curves like <see cref="CVolatilityCurve"/> are treated as discount factors at the calculation
	/// time but not as rates. <see cref="IsYieldCurve"/> distinguishes the types.
	/// </summary>
    [Serializable()]
    public class CYieldCurve : CCurve, IRate, IFactor, IComparable, IHasExcelLink, IHasChangedEvent {
        #region Private attributes
        bool IsYieldCurve_;
        int CurrencyAssetId_;
        enmBases Basis_;
        ExcelLink.CExcelLink ExcelLink_;

        #endregion
        #region Events
        public event EventHandler ExcelConnectionChanged;
        public event EventHandler PointsChanged;
        public event EventHandler Changed;
        #endregion

        #region Constructors, Destructors
        /// <summary>
        /// Default c'tor.
        /// </summary>
        public CYieldCurve(): this(true) {
        }

        /// <summary>
		/// <param name="isYieldCurve">See <see cref="IsYieldCurve"/>.</param>
        /// </summary>
        public CYieldCurve(bool isYieldCurve) {
            IsYieldCurve = isYieldCurve;
            CurrencyAssetId_ = 0;
            // New curves default to ACT365 with no currency.
            Basis_ = enmBases.ACT365;
	        
	        // add default point =)
	        if (Points.Count == 0)
	        	Points.Add(new CYieldCurvePoint(365,0.5));           
        }
        private bool ReadExcelLinksErrorOccured_ = false;
        #endregion
        #region Properties
        /// <summary>
        /// If this is <c>true</c>, the curve represents discount rates, otherwise
        /// it contains discount factors. Usually <c>true</c>.
        /// </summary>
        public bool IsYieldCurve {
            get { return IsYieldCurve_;}
            set { IsYieldCurve_ = value;}
        }

        /// <summary>
        /// Points to an interface to the database, where IAsset exclusively resides.
        /// </summary>
        public int CurrencyAssetId {
            get { return CurrencyAssetId_;}
            set { CurrencyAssetId_ = value;}
        }

        public CCurrency Currency {
            get { CCurrency asset = App.Db.Caches.GetCurrency(CurrencyAssetId);
                return asset;}
            set { CurrencyAssetId = value.Id;}
        }

        /// <summary>
        /// Points to an enumeration value which defines how the discounting is calculated.
        /// <seealso cref="DbObjects.enmBases"/>
        /// </summary>
        public enmBases Basis {
            get { return Basis_;}
            set { Basis_ = value;}
        }

        private string Name_ = "";
        public string Name {
            get { return Name_; }
            set { Name_ = value; }
        }

        #endregion
        #region IRate implementation
        /// <summary>
        /// <c>Assumes the curve is in the fractional units, relies on the <see cref="Basis"/>.</c>
        /// Calculate the zero yield rate <c>today</c> that expires in <paramref name="days"/>.
        /// It uses Basis to convert <paramref name="days"/> to the fractional units.
        /// </summary>
        /// <param name="days">Number of days.</param>
        /// <returns>Zero rate.</returns>
        public double RateZero(double days) {
            double r = YAtX(days);
            return r;
        }

        /// <summary>
        /// <c>Assumes the curve is in the fractional units, relies on the <see cref="Basis"/>.</c>
        /// Calculate the zero yield rate from <paramref name="dateCurrent"/> to <paramref name="dateTill"/>. Uses Basis to convert
        /// the number of days to the fractional units.
        /// </summary>
        /// <param name="dateCurrent">Current date.</param>
        /// <param name="dateTill">Future date, must be greater than the  <paramref name="dateCurrent"/>.</param>
        /// <returns>Zero rate, double.</returns>
        public double RateZero(DateTime dateCurrent, DateTime dateTill) {
            // Only whole days count; the time of day is dropped.
            double days = (dateTill - dateCurrent).Days;
            return RateZero(days);
        }

        public double FactorZero(double days) {
            // A curve of discount factors holds the discount factor at the tenor; its inverse is
            // the growth factor that a rate curve gives.
            if (!IsYieldCurve)
                return days == 0 ? 1 : 1 / YAtX(days);
            // The zero rate at the tenor is turned into a discount factor using the curve basis.
            CRate rate = new CRate(RateZero(days), Basis);
            double f = rate.Factor(days);
            return f;
        }

        public double FactorZero(DateTime dateCurrent, DateTime dateTill) {
            if (!IsYieldCurve)
                return FactorZero((dateTill - dateCurrent).Days);
            CRate rate = new CRate(RateZero(dateCurrent, dateTill), Basis);
            double f = rate.Factor(dateCurrent, dateTill);
            return f;
        }

        public double FactorForward(double daysFrom, double daysTill) {
            double factor;
            // From day zero the forward factor equals the zero factor; otherwise it is the ratio
            // of the two zero factors, e.g. 0.95 at 360 days over 0.98 at 180 days gives about
            // 0.969.
            if (daysFrom == 0)
                factor = FactorZero(daysTill);
            else {
                double factorFrom = FactorZero(daysFrom);
                double factorTill = FactorZero(daysTill);
                factor = factorTill / factorFrom;
            }
            return factor;
        }

        public double FactorForward(DateTime dateCurrent, DateTime dateFrom, DateTime dateTill) {
            return FactorForward((dateFrom - dateCurrent).Days, (dateTill - dateCurrent).Days);
        }
        #endregion
        #region IFactor implementation
        public double Factor(double tenor) {
            return FactorZero(tenor);
        }

        public double Factor(double daysFrom, double daysTill) {
            return FactorForward(daysFrom, daysTill);
        }

        public double Factor(DateTime dateCurrent, DateTime dateFrom, DateTime dateTill) {
            return FactorForward(dateCurrent, dateFrom, dateTill);
        }

        public double Rate(double tenor) {
            return RateZero(tenor);
        }

        public double Rate(DateTime dateCurrent, DateTime dateTill) {
            return RateZero(dateCurrent, dateTill);
        }
        #endregion

        #region ICloneable implementation
        /// <summary>
        /// Makes the deep copy of the object.
        /// </summary>
        public override object Clone() {
            return Clone(true);
        }

        public object Clone(bool copyExcelLinks) {
            // The new curve first holds the default point, which the base Read is relied on to
            // replace.
            CYieldCurve yc = new CYieldCurve();
            yc.Read(this, copyExcelLinks);
            return yc;
        }
        #endregion

        #region ICopyable implementation
        public override void Read(object obj) {
            CYieldCurve yc = (CYieldCurve) obj;
            Read(yc, true);
        }
        #endregion

        #region Helper functions
        public void Read(CYieldCurve yieldCurve, bool copyExcelLinks) {
            base.Read(yieldCurve);
            IsYieldCurve_ = yieldCurve.IsYieldCurve_;
            CurrencyAssetId_ = yieldCurve.CurrencyAssetId_;
            Basis_ = yieldCurve.Basis_;
            Name_ = yieldCurve.Name_;
            // The current link is always dropped (and disposed by the setter) before an optional
            // copy is attached, so curves never share a link object.
            ExcelLink = null;
            if (copyExcelLinks)
                if (yieldCurve.ExcelLink != null) {
                    ExcelLink = (ExcelLink.CExcelLink) yieldCurve.ExcelLink.Clone();
            }
        }
        #endregion

        #region IComparable implementation
        public int CompareTo(object obj) {
            CYieldCurve yc = obj as CYieldCurve;
            if (yc == null) throw new ArgumentException();
            // Ordering is by description text, so curves with equal currency and name compare as
            // equal.
            return ToString().CompareTo(yc.ToString());
        }
        #endregion

        #region ISerializable implementation
        protected CYieldCurve(SerializationInfo info, StreamingContext context): base(info, context)  {
            IsYieldCurve_ = (bool) info.GetValue("IsYieldCurve_", typeof(bool));
            CurrencyAssetId_ = (int) info.GetValue("CurrencyAssetId_", typeof(int));
            Basis_ = (enmBases) info.GetValue("Basis_", typeof(enmBases));
	        Name_ = (string) info.GetValue("Name_", typeof(string));
	        
	        // Assigned through the property, so deserialising also subscribes to and reads from
	        // the link.
	        ExcelLink = (ExcelLink.CExcelLink) info.GetValue("ExcelLink", typeof(ExcelLink.CExcelLink));
        }
        
        public override void GetObjectData(SerializationInfo info, StreamingContext context)  {
            base.GetObjectData(info, context);
            info.AddValue("IsYieldCurve_", IsYieldCurve_);
            info.AddValue("CurrencyAssetId_", CurrencyAssetId_);
            info.AddValue("Basis_", Basis_);
	        info.AddValue("Name_", Name_);
	        info.AddValue("ExcelLink", ExcelLink);
	    }
        #endregion
        
        #region Overloads
        public string Description
        {
        	get 
        	{
        		string s = "";
        		int nameLength = this.Name.Trim().Length;
        		if (this.IsYieldCurve) 
        		{
					// Yield curves are described as "currency, name", or whichever of the two is
					// present; other curves use only the name.
					if (this.Currency != null && nameLength != 0) s = s + Currency.Name + ", " + this.Name;
					else if (this.Currency != null && nameLength == 0) s = s + Currency.Name;
					else if (this.Currency == null && nameLength != 0) s = s + this.Name;
        		}
        		else 
        		{
					if (nameLength != 0) s = s + this.Name;
				}
				return s;
        	}
        }
        public override string ToString() {
            return Description;
        }
        #endregion
        
        #region IHasExcelLink implementation
        public ExcelLink.CExcelLink ExcelLink
        {
            get { return ExcelLink_; }
            set 
            {
            	// The old link is unsubscribed before it is disposed and replaced, then the new
            	// one is subscribed and read at once.
            	UnSubscribe();
                if (ExcelLink_ != null) ExcelLink_.Dispose();
                ExcelLink_ = value;
                if (ExcelLink_ != null)
                	ExcelLink_.Object = Description;
                Subscribe();
                ReadExcelLinks();
            }
        }
        public void ReadExcelLinks()
        {
            // do not consider errors
            ReadExcelLinksErrorOccured_ = false;
            try 
            {
                if (this.ExcelLink != null && this.ExcelLink.IsConnected) 
                {
                    object valueObject = this.ExcelLink.ValueObject;
                    if (CanReadExcelLinks(valueObject)) 
                    {
                        // first row must be (just to be sure)
                        //USD 19-06-2003 1 0.0198225
                        object[,] vals = valueObject as object[,];
                        // Points are cleared before parsing, so a failure part way leaves the
                        // curve empty or partly filled.
                        Points.Clear();
                        // The range is treated as 1-based, as spreadsheet arrays are; column 1 is
                        // days and column 2 the rate.
                        for (int i = 1; i <= vals.GetLength(0); i++)
                        {
                            int days = Convert.ToInt32(vals[i, 1]);
                            // A zero day count ends the table; later rows are ignored.
                            if (days == 0) {
                                // must end with an empty row
                                break;
                            }
                            double rate = Convert.ToDouble(vals[i, 2]);
                            Points.Add(new CYieldCurvePoint(days, rate));
                        }
                    };
                }
            } catch (Exception exc) 
            {
                // cell must be already zeroed here, there is no need to do it
                DraroVel.CGui.Exception(exc);
                // The error flag is reset on every read and set here only when this read fails.
                ReadExcelLinksErrorOccured = true;
                OnExcelConnectionChanged();
            };
            // IMPORTANT: OnPointsChanged() should be called even if an exception
            // was thrown in the block above. Because the Points could be cleared
            // when the exception was thrown => the event should be raised.
            OnPointsChanged();
        }

        public bool CanReadExcelLinks(object valueObject) {
            string s = "";
            return CanReadExcelLinks(valueObject, ref s);
        }

        public bool CanReadExcelLinks(object valueObject, ref string description) {
            // it must be a table such that
            // 1) there are rows (expiration, rate)
            // 2) there are 2 columns (day long, double)
            ExcelLink.CExcelRangeValidators vals = new CExcelRangeValidators();
            // The range must have 1 to 50 rows and exactly 2 columns, and the cell types are
            // checked too.
            vals.Add(new CExcelRangeValidatorRowsColumns(1, 50, 2, 2));
            vals.Add(new CExcelRangeValidatorCellTypes(true));
            bool ok = vals.IsValid(valueObject, ref description);
            return ok;
        }

        public bool ReadExcelLinksErrorOccured {
            get { return ReadExcelLinksErrorOccured_;}
            set { ReadExcelLinksErrorOccured_ = value;}
        }
        protected void OnExcelConnectionChanged() {
            if (ExcelConnectionChanged != null)
                ExcelConnectionChanged(this, new EventArgs());
            OnChanged();
        }

        public string ExcelConnectionStatus {
            get { string text = "";
                CExcelConnectorView.CanReadExcelLinks(this, ref text);
                return text;}
        }

        protected void OnPointsChanged() {
            if (PointsChanged != null)
                PointsChanged(this, new EventArgs());
            OnChanged();
        }

        protected void OnChanged() {
            if (Changed != null)
                Changed(this, new EventArgs());
        }
        		/// <summary>
		/// Subscribes to excel updates.
		/// </summary>
		protected void Subscribe() 
		{
			if (this.ExcelLink != null)
				this.ExcelLink.ValueChanged += new ExcelLink.CExcelLink.ValueChangedEventHandler(ExcelLink_OnChange);
		}

		/// <summary>
		/// Unsubscribes from excel updates.
		/// </summary>
		protected void UnSubscribe() 
		{
			if (this.ExcelLink != null)
				this.ExcelLink.ValueChanged -= new ExcelLink.CExcelLink.ValueChangedEventHandler (ExcelLink_OnChange);
		}

		/// <summary>
		/// Reaction on change in linked excel range. Updates the curve.
		/// </summary>
		private void ExcelLink_OnChange(object sender, ExcelLinkEventArgs args) {
            ReadExcelLinks();
        }
        #endregion

    } // class CYieldCurve
} // namespace Raldevel.Curves
