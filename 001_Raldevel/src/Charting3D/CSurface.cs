using System;
using System.Drawing;

using BaseClasses;
using Settings;

namespace Charting3D
{
    /// <summary>
	/// Abstract base class for surface description.
	/// </summary>
	public abstract class CSurface : ICloneable, IReadable, Settings.IPropertiesInfo
	{

        /// <summary>
        /// Creates regular or irregular surface grid data.
        /// </summary>
        /// <returns><see cref="T:CSurfaceGridData"/>.</returns>
        public abstract CSurfaceGridData CreateSurfaceData(
            double xMinimum, double xMaximum,
            double yMinimum, double yMaximum,
            int nx, int ny);

        /// <summary>
        /// Creates regular or irregular surface grid data.
        /// </summary>
        /// <returns><see cref="T:CSurfaceGridData"/>.</returns>
        public CSurfaceGridData CreateSurfaceData(
            double xMinimum, double xMaximum,
            double yMinimum, double yMaximum)
        {
            // Uses the surface's own point counts as the grid resolution.
            return CreateSurfaceData(
                xMinimum, xMaximum,
                yMinimum, yMaximum,
                XPointsNumber, YPointsNumber);
        }

		/// <summary>
		/// Hidden from property grids; subclasses decide regularity.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public abstract bool IsRegular { get; }

        /// <summary>
        /// Default axis ranges, used by callers when no range is given; hidden from property grids.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public abstract double DefaultXMinimum { get; }

        [System.ComponentModel.Browsable(false)]
        public abstract double DefaultXMaximum { get; }

        [System.ComponentModel.Browsable(false)]
        public abstract double DefaultYMinimum { get; }

        [System.ComponentModel.Browsable(false)]
        public abstract double DefaultYMaximum { get; }


        /// <summary>
        /// A delegate type for color changed event handler.
        /// </summary>
        public delegate void ColorChangedHandler(CSurface surface, enmColorKind colorKind);

		/// <summary>
		/// Tells ColorChanged handlers which of the four colors was set.
		/// </summary>
		public enum enmColorKind
		{
			Top,
			Shadow,
			Mesh,
			Box
		}

		/// <summary>
		/// Name of surface.
		/// </summary>
		string Name_ = "";
		/// <summary>
		/// Color of surface.
		/// </summary>
		Color Color_ = Color.Gainsboro;

		/// <summary>
		/// Color of shadow of surface.
		/// </summary>
		Color ShadowColor_ = Color.Gray;
		/// <summary>
		/// Color of mesh of surface.
		/// </summary>
		Color MeshColor_ = Color.Black;
		/// <summary>
		/// Color of box of surface.
		/// </summary>
		Color BoxColor_ = Color.OldLace;

		/// <summary>
		/// Default value of count points on X coordinate.
		/// </summary>
		int XPointsNumber_ = 10;
		/// <summary>
		/// Default value of count points on Y coordinate.
		/// </summary>
		int YPointsNumber_ = 10;

		// Constructor
		protected CSurface() { }

		/// <summary>
		/// Count of points by X-axis used in CreateSurfaceData(double xMinimum, double xMaximum, double yMinimum, double YMaximum) function.
		/// </summary>
		[System.ComponentModel.DefaultValue(10)]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Count of points by X-axis.")]
        public virtual int XPointsNumber
        {
            get
            {
                return XPointsNumber_;
            }
            set
            {
                // Zero is allowed; only negative counts are rejected.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                // The event fires only on a real change, so setting the same value does not
                // trigger a rebuild.
                if (XPointsNumber_ != value)
                {
                    XPointsNumber_ = value;
                    OnSurfaceDataChanged();
                }
            }
        }

		/// <summary>
		/// Count of points by Y-axis used in CreateSurfaceData(double xMinimum, double xMaximum, double yMinimum, double YMaximum) function.
		/// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Count of points by Y-axis.")]
        [System.ComponentModel.DefaultValue(10)]
        public virtual int YPointsNumber
        {
            get
            {
                return YPointsNumber_;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                if (YPointsNumber_ != value)
                {
                    YPointsNumber_ = value;
                    OnSurfaceDataChanged();
                }
            }
        }


		/// <summary>
		/// Name of surface.
		/// </summary>
        [System.ComponentModel.Category("Appearence")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("Name of the surface.")]
        public string Name
        {
            get
            {
                return Name_;
            }
            set
            {
                // Like the other setters, raises its event only when the value differs.
                if (Name_ != value)
                {
                    Name_ = value;
                    OnNameChanged();
                }
            }
        }
		/// <summary>
		/// Get or set color of surface.
		/// </summary>
        [System.ComponentModel.Description("Color of the surface.")]
        [System.ComponentModel.Category("Appearence")]
        public Color Color
        {
            get
            {
                return Color_;
            }
            set
            {
                if (Color_ != value)
                {
                    Color_ = value;
                    OnColorChanged(enmColorKind.Top);
                }
            }
        }
        /// <summary>
        /// Get or set color of bottom part of graph.
        /// </summary>
        [System.ComponentModel.Category("Appearence")]
        [System.ComponentModel.Description("Color of the bottom part of a surface.")]
        public Color ShadowColor
        {
            get
            {
                return ShadowColor_;
            }
            set
            {
                if (ShadowColor_ != value)
                {
                    ShadowColor_ = value;
                    OnColorChanged(enmColorKind.Shadow);
                }
            }
        }
        /// <summary>
        /// Get or set color of Mesh.
        /// </summary>
        [System.ComponentModel.Category("Appearence")]
        [System.ComponentModel.Description("Color of a mesh of a surface.")]
        public Color MeshColor
        {
            get
            {
                return MeshColor_;
            }
            set
            {
                if (MeshColor_ != value)
                {
                    MeshColor_ = value;
                    OnColorChanged(enmColorKind.Mesh);
                }
            }
        }
        /// <summary>
        /// Get or set color of box.
        /// </summary>
        [System.ComponentModel.Category("Appearence")]
        [System.ComponentModel.Description("Color of system of coordinates.")]
        public Color BoxColor
        {
            get
            {
                return BoxColor_;
            }
            set
            {
                if (BoxColor_ != value)
                {
                    BoxColor_ = value;
                    OnColorChanged(enmColorKind.Box);
                }
            }
        }

		public event ColorChangedHandler ColorChanged;

		/// <summary>
		/// The handler is invoked directly from the field, without a local copy.
		/// </summary>
		protected void OnColorChanged(enmColorKind kind)
		{
            if (ColorChanged != null)
                ColorChanged(this, kind);
		}
        
        public event System.EventHandler NameChanged;
        protected void OnNameChanged()
		{
            if (NameChanged != null)
                NameChanged(this, EventArgs.Empty);
		}

        public event System.EventHandler SurfaceDataChanged;
        /// <summary>
        /// Virtual and protected internal so subclasses and the same assembly can raise or extend
        /// the rebuild notice.
        /// </summary>
        protected internal virtual void OnSurfaceDataChanged()
        {
            if (SurfaceDataChanged != null)
                SurfaceDataChanged(this, EventArgs.Empty);
        }

		public override string ToString()
		{
            return "Surface Properties";
		}



		// ICloneable, IReadable Members

		/// <summary>
		/// Makes memberwise clone of surface.
		/// </summary>
		/// <returns>Clone of surface.</returns>
		public virtual object Clone()
		{
            // Requires a parameterless constructor, which may be non-public, on the concrete type.
            CSurface clone = (CSurface)Activator.CreateInstance(this.GetType(), true);

			// Copies fields directly, so no change events fire on the clone.
			clone.XPointsNumber_ = this.XPointsNumber_;
			clone.Color_ = this.Color_;
			clone.Name_ = this.Name_;
			clone.BoxColor_ = this.BoxColor_;
			clone.ShadowColor_ = this.ShadowColor_;
			clone.MeshColor_ = this.MeshColor_;
			clone.YPointsNumber_ = this.YPointsNumber_;
			return clone;
		}

		// Read
		public virtual void Read(object obj)
		{
            // Goes through the setters, so listeners on this surface receive change events for
            // every value that differs; obj must be a CSurface or the cast throws.
            CSurface obj2 = (CSurface)obj;
			Color = obj2.Color;
			Name = obj2.Name;
			ShadowColor = obj2.ShadowColor;
			BoxColor = obj2.BoxColor;
			MeshColor = obj2.MeshColor;
			// Point counts are copied last; in subclasses that ignore these setters they have no
			// effect.
			XPointsNumber = obj2.XPointsNumber;
			YPointsNumber = obj2.YPointsNumber;
		}

		//PropertyInfo Members
		public virtual CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				// Point counts are not listed here.
				CPropertyInfoCollection pic = new CPropertyInfoCollection(GetType());
                pic.Add("Color", "Color", typeof(Color), true);
                pic.Add("ShadowColor", "Shadow Color", typeof(Color), true);
                pic.Add("MeshColor", "Mesh Color", typeof(Color), true);
                pic.Add("BoxColor", "Box Color", typeof(Color), true);
                pic.Add("Name", "Name", typeof(string), true);
                return pic;
			}
		}
	}
}
