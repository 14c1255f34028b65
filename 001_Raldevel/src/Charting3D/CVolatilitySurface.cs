/*
 * Holds a grid of volatilities over days to expiry and moneyness, linked to an asset, and looks up
 * an option's volatility from it. GetInterpolatedVolatility converts strike and price with the
 * globally selected moneyness method and computes calendar days to expiry. It then interpolates
 * the grid, falling back to the grid average when interpolation throws or returns a non-positive
 * value, and logs each step. The shift methods change every cell in place, and Validate checks
 * that no cell is negative. Custom serialization writes only the asset id and resolves it against
 * the application database on load.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.Serialization;

using DraroVel;
using DraroVel.Validation;
using Log;
using DbObjects;

namespace Charting3D
{
	[Serializable]
	public class CVolatilitySurface : CSurfaceWithSurfaceDataGrid, ISerializable, IValidation
	{
		CAsset Asset_;

		/// <summary>
		/// Seeds a one-point grid: 0 days, the current method's default moneyness, volatility 0.5.
		/// </summary>
		public CVolatilitySurface()
		{
			SetSurfaceGridData();
		}
		public CVolatilitySurface(CSurfaceGridData gridData)
		{
			SurfaceGridData = gridData;
		}

		/// <summary>
		/// Only the asset is restored here. If the id is absent or the lookup throws, the catch-all
		/// leaves Asset_ null instead of failing deserialization.
		/// </summary>
		protected CVolatilitySurface(SerializationInfo info, StreamingContext context)
		{
			try
			{
				Asset_ = Raldevel.App.Db.Assets[info.GetInt32("ASSET")];
			}
			catch
			{
				Asset_ = null;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public CAsset Asset
		{
			get { return Asset_; }
			set { Asset_ = value; }
		}
		[System.ComponentModel.Browsable(false)]
		public double AverageValue
		{
			get
			{
				// Arithmetic mean of all cells, and 0 for an empty grid. Example: a 2×2 grid
				// holding 0.2, 0.3, 0.4 and 0.5 averages to 1.4 / 4 = 0.35.
				double result = 0;
				if (!SurfaceGridData.IsEmpty)
				{
					for (int x = 0; x < SurfaceGridData.XValues.Length; x++)
						for (int y = 0; y < SurfaceGridData.YValues.Length; y++)
							result += SurfaceGridData[x, y];
					result /= SurfaceGridData.XValues.Length * SurfaceGridData.YValues.Length;
				}
				return result;
			}
		}

		public override object Clone()
		{
			// The clone shares the same asset object, whereas Read below stores a clone of the
			// source's asset.
			CVolatilitySurface result = (CVolatilitySurface)base.Clone();
			result.Asset_ = Asset;
			return result;
		}
		public override void Read(object obj)
		{
			base.Read(obj);
			CVolatilitySurface source = (CVolatilitySurface)obj;
			Asset_ = source.Asset != null ? (CAsset)source.Asset.Clone() : null;
		}
		public void Shift(double value, bool shiftParallel)
		{
			// true adds value to every cell; false scales every cell by (1 + value).
			if (shiftParallel)
				ShiftParallel(value);
			else
				ShiftMultiply(value);
		}
		public void ShiftParallel(double value)
		{
			if (SurfaceGridData != null && !SurfaceGridData.IsEmpty)
			{
				// A null or empty grid is left untouched.
				for (int x = 0; x < SurfaceGridData.XValues.Length; x++)
					for (int y = 0; y < SurfaceGridData.YValues.Length; y++)
						SurfaceGridData[x, y] = SurfaceGridData[x, y] + value;
			}
		}
		public void ShiftMultiply(double factor)
		{
			if (SurfaceGridData != null && !SurfaceGridData.IsEmpty)
			{
				for (int x = 0; x < SurfaceGridData.XValues.Length; x++)
					for (int y = 0; y < SurfaceGridData.YValues.Length; y++)
						SurfaceGridData[x, y] = SurfaceGridData[x, y] * (1 + factor);
			}
		}
		public double GetInterpolatedVolatility(DateTime dateCurrent, DateTime dateExpiry,
			double priceCurrent, double strike,
			COperationLogSimple opl)
		{
			opl.Add("Calculating interpolated volatility using volatility surface.");
			double moneyness = CalculateMoneyness(priceCurrent, strike, opl);
			// Fractional calendar days, negative when expiry is before the current date. They must
			// match the units of the grid's X axis.
			double timeToExpiry = (dateExpiry - dateCurrent).TotalDays;
			opl.Add("Days to Expiry = Expiry Date - Current Date = {0} - {1} = {2}", dateExpiry, dateCurrent, timeToExpiry);

			double result;
			try
			{
				// X is time to expiry and Y is moneyness, so the grid's Y axis must use the
				// currently selected moneyness method. Switching the global method changes lookups
				// on surfaces that already exist.
				result = SurfaceGridData.Interpolate(timeToExpiry, moneyness);
				opl.Add("Interpolated volatility = {0}", result);
			}
			catch (Exception x)
			{
				CGui.Exception(x);
				opl.Add("An error occurred while calculating the interpolated surface value. Using volatility surface average value.");
				result = AverageValue;
			}
			// Both zero and negative results fall back to the average; the average itself is not
			// checked.
			if (result <= 0)
			{
				opl.Add("The interpolated volatility turned out to be negative. Using average volatility surface value instead.");
				result = AverageValue;
			}
			opl.Add("Volatility that will be used = {0}", result);
			return result;
		}
		public double CalculateMoneyness(double priceCurrent, double strike, COperationLogSimple opl)
		{
			// Delegates to the process-wide method, so the same inputs can give different
			// moneyness after MethodToUse changes.
			double result = CMoneynessCalculation.MethodToUse.CalculateMoneyness(priceCurrent, strike, opl);
			return result;
		}

		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writes 0 when there is no asset.
			info.AddValue("ASSET", Asset_ != null ? Asset_.Id : 0);
		}

		#endregion

		#region IValidation Members

		public CValidationResults Validate()
		{
			CValidationResults res = new CValidationResults();

			bool allVolatilitiesArePositive = true;
			// The loops stop at the first negative cell. Zero passes here, although interpolation
			// treats zero as unusable.
			for (int x = 0; x < SurfaceGridData.XValues.Length && allVolatilitiesArePositive; x++)
				for (int y = 0; y < SurfaceGridData.YValues.Length && allVolatilitiesArePositive; y++)
					allVolatilitiesArePositive = SurfaceGridData[x, y] >= 0;

			res.Add((CConstraint)Constraints[enmConstraints.AllVolatilitiesArePositive], allVolatilitiesArePositive);

			return res;
		}

		public bool IsValid
		{
			get { return Validate().IsValid; }
		}

		enum enmConstraints { AllVolatilitiesArePositive };

		public System.Collections.IDictionary Constraints
		{
			get
			{
				// A new table and constraint object are built on every read, including the one
				// inside Validate.
				Hashtable result = new Hashtable();
				result.Add(enmConstraints.AllVolatilitiesArePositive, new CConstraintManual("All the volatilities must me positive numbers."));
				return result;
			}
		}

		#endregion
		private void SetSurfaceGridData()
		{
			// Writes to index 0 directly, so the base grid must already have at least one X and
			// one Y slot.
			SurfaceGridData.XValues[0] = 0;
			SurfaceGridData.YValues[0] = CMoneynessCalculation.MethodToUse.DefaultValue;
			SurfaceGridData[0, 0] = 0.5;
		}
	}
}
