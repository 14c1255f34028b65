using System;

using BaseClasses;
using Settings;

namespace Charting3D
{
	/// <summary>
	/// <para>
	/// Specifies a surface that can be described by an explicit finite set of points.
	/// </para>
	/// <seealso cref="CSurface"/>.
	/// </summary>
	[Serializable]
	public class CSurfaceWithSurfaceDataGrid : CSurface
	{
		/// <summary>
		/// Array of values.
		/// </summary>
		CSurfaceGridData SurfaceGridData_;

        /// <summary>
        /// Initializes an instance of <see cref="T:CSurfaceWithSurfaceDataGrid"/>
        /// </summary>
        /// <param name="surfaceGridData">Surface grid data.</param>
        public CSurfaceWithSurfaceDataGrid(CSurfaceGridData surfaceGridData)
        {
            if (surfaceGridData == null)
                throw new ArgumentNullException("surfaceGridData");
            SurfaceGridData = surfaceGridData;
        }

        /// <summary>
        /// Initializes an instance of <see cref="T:CSurfaceWithSurfaceDataGrid"/>
        /// </summary>
        public CSurfaceWithSurfaceDataGrid()
            : base()
        {
        }

        /// <summary>
        /// Creates regular or irregular surface grid data.
        /// </summary>
        /// <returns><see cref="T:CSurfaceGridData"/>.</returns>
        public override CSurfaceGridData CreateSurfaceData(
            double xMinimum, double xMaximum,
            double yMinimum, double yMaximum, 
            int nx, int ny)
        {
            // The whole grid is returned when there is no data or the requested range equals the
            // grid's full extent; otherwise a sub-grid is cut out.
            if (this.SurfaceGridData == null || this.SurfaceGridData.IsEmpty ||
                            xMinimum == this.DefaultXMinimum && xMaximum == this.DefaultXMaximum && yMinimum == this.DefaultYMinimum && yMaximum == this.DefaultYMaximum)
            {
                return SurfaceGridData;
            }

            return SurfaceGridData.GetSubGrid(xMinimum, xMaximum, yMinimum, yMaximum);
        }

        /// <summary>
		/// Default maximum value of the X-coordinate.
		/// </summary>
        public override double DefaultXMaximum
        {
            // The last X value is taken as the maximum, assuming values are in ascending order; an
            // empty axis gives 0.0.
            get { return this.SurfaceGridData.XValues.Length > 0 ? this.SurfaceGridData.XValues[this.SurfaceGridData.XValues.Length - 1] : 0.0; }
        }

        /// <summary>
        /// Default minimum value of the X-coordinate.
        /// </summary>
        public override double DefaultXMinimum
        {
            get { return this.SurfaceGridData.XValues.Length > 0 ? this.SurfaceGridData.XValues[0] : 0.0; }
        }

        /// <summary>
        /// Default maximum value of the Y-coordinate.
        /// </summary>
        public override double DefaultYMaximum
        {
            get { return this.SurfaceGridData.YValues.Length > 0 ? this.SurfaceGridData.YValues[this.SurfaceGridData.YValues.Length - 1] : 0.0; }
        }

        /// <summary>
        /// Default minimum value of the Y-coordinate.
        /// </summary>
        public override double DefaultYMinimum
        {
            get { return this.SurfaceGridData.YValues.Length > 0 ? this.SurfaceGridData.YValues[0] : 0.0; }
        }

		/// <summary>
		/// Check if data is regular data, specifies irregular data.
		/// </summary>
		public override bool IsRegular
		{
            // Grid-backed surfaces always report irregular data.
            get { return false;}
		}

		/// <summary>
		/// Makes memberwise clone of surface.
		/// </summary>
		/// <returns>Clone of surface.</returns>
		public override object Clone()
		{
			CSurfaceWithSurfaceDataGrid clone = (CSurfaceWithSurfaceDataGrid)base.Clone();
            // The grid is deep-copied so the clone does not share data with this surface; setting
            // it also makes the clone its owner.
            if (this.SurfaceGridData_ != null)
            {
                clone.SurfaceGridData = (CSurfaceGridData)SurfaceGridData_.Clone();
            }
			return clone;
		}

		/// <summary>
		/// Copies all properties from another object of this type to this object. 
		/// </summary>
		/// <param name="obj">Copied object.</param>
		public override void Read(object obj)
		{
			base.Read(obj);

			CSurfaceWithSurfaceDataGrid obj2 = (CSurfaceWithSurfaceDataGrid)obj;
            // A source with no grid leaves this surface's grid unchanged.
            if (obj2.SurfaceGridData != null)
            {
                SurfaceGridData = (CSurfaceGridData)obj2.SurfaceGridData.Clone();
            }
		}

		#region Properties

        /// <summary>
        /// The count is fixed by the grid's X values; assigning it does nothing.
        /// </summary>
        public override int XPointsNumber
        {
            get
            {
                return this.SurfaceGridData.XValues.Length;
            }
            set
            {
            }
        }

        /// <summary>
        /// Likewise fixed by the grid's Y values.
        /// </summary>
        public override int YPointsNumber
        {
            get
            {
                return this.SurfaceGridData.YValues.Length;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets data for <see cref="CSurface"/>.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public CSurfaceGridData SurfaceGridData
		{
			get
			{
				// Creates a one-by-one placeholder grid on first read so the Default range and
				// count properties never meet a null grid; no change event is raised for it.
				if (SurfaceGridData_ == null)
					SetSurfaceGridData(new CSurfaceGridData(new double[1], new double[1]));
				return SurfaceGridData_;
			}
			set
			{
				SetSurfaceGridData(value);
				// Any assigned grid, even a null one, raises SurfaceDataChanged.
				OnSurfaceDataChanged();
			}
		}

		private void SetSurfaceGridData(CSurfaceGridData surfaceGridData)
		{
			SurfaceGridData_ = surfaceGridData;
			// The grid is given this surface as its owner.
			if (surfaceGridData != null)
				surfaceGridData.Owner_ = this;
		}

		#endregion
	}
}
