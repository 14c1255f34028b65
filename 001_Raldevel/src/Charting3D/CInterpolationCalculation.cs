/*
 * Keeps one process-wide interpolation strategy for surface grid data, plus a registry that maps
 * each algorithm enum value to a prototype object. The Instance getter creates the WebCab variant
 * on first use if nothing was assigned. The InterpolationAlgorithm setter installs the registry's
 * prototype for an enum value. Its getter inverts the registry to find the enum value for the
 * current instance.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Charting3D
{
	public abstract class CInterpolationCalculation
	{
		private static CInterpolationCalculation Instance_;
		private static IDictionary AvailableInterpolationCalculationObjects_;

		#region Methods
		/// <summary>
		/// Equality and hash depend only on the runtime type, so any two instances of the same
		/// class compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj != null && GetType().Equals(obj.GetType());
		}
		public override int GetHashCode()
		{
			return GetType().GetHashCode();
		}
		#endregion

		#region Interface
		public abstract double CalculateInterpolatedValue(double x, double y, CSurfaceGridData data);
		#endregion

		#region Static Methods
		public static CInterpolationCalculation Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CInterpolationCalculationWebCab();

				return Instance_;
			}
			set
			{
				Instance_ = value;
			}
		}
		public static IDictionary AvailableInterpolationCalculationObjects
		{
			get
			{
				if (AvailableInterpolationCalculationObjects_ == null)
				{
					AvailableInterpolationCalculationObjects_ = new ListDictionary();
					AvailableInterpolationCalculationObjects_.Add(enmInterpolationAlgorithm.LinearAlgorithm, new CInterpolationCalculationLinear());
					AvailableInterpolationCalculationObjects_.Add(enmInterpolationAlgorithm.WebCabAlgorithm, new CInterpolationCalculationWebCab());
				}

				return AvailableInterpolationCalculationObjects_;
			}
		}
		public static enmInterpolationAlgorithm InterpolationAlgorithm
		{
			get
			{
				IDictionary invertedDictionary = BaseClasses.Functions.InvertDictionary(AvailableInterpolationCalculationObjects);
				// If the lookup for the current instance returns null, unboxing null into the enum
				// throws.
				enmInterpolationAlgorithm value = (enmInterpolationAlgorithm)invertedDictionary[Instance];
				return value;
			}
			set
			{
				// ListDictionary returns null for an unregistered key, so Instance becomes null
				// and the next read of Instance recreates the WebCab default.
				Instance = (CInterpolationCalculation)AvailableInterpolationCalculationObjects[value];
			}
		}
		#endregion
	}
}
