using System;
using System.Windows.Forms;

namespace DraroVel
{
	/// <summary>
	/// Base for a wrapper around one Windows Forms control. Derived types supply Value, hook the
	/// control's events in Subscribe and UnSubscribe, and call OnChanged so that Changed is raised.
	/// </summary>
	public abstract class CZControl : IDisposable
	{

		#region " Fields "
		protected Control control_ = null;
		#endregion

		#region " Constructor "
		public CZControl()
		{
		}

		public CZControl( Control control )
		{
			control_ = control;
		}
		#endregion

		#region " Properties "
		public Control Control
		{ 
			get{ return control_; }
		}
		#endregion

		#region " Value Properties "
		public abstract object Value
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// The typed readers go through Convert. A null Value reads as 0, 0.0, DateTime.MinValue or
		/// false, and a value that cannot be converted throws.
		/// </summary>
		public virtual int ValueInt
		{
			get 
			{
				int result = Convert.ToInt32( Value );
				return result;
			}
		}
		
		public virtual double ValueDouble
		{
			get 
			{
				double result = Convert.ToDouble( Value );
				return result;
			}
		}

        public virtual DateTime ValueDateTime
		{
			get 
			{
				DateTime result = Convert.ToDateTime( Value );
				return result;
			}
		}

		public virtual bool ValueBool
		{
			get 
			{
                bool result = Convert.ToBoolean( Value );
				return result;
			}
		}
		#endregion

		#region " Dispose "		
		private bool disposed = false;

		public void Dispose() 
		{
			Dispose( true );

			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// UnSubscribe runs only on an explicit Dispose, because the finalizer path must not touch
		/// other managed objects.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			// Check to see if Dispose has already been called.
			if( !disposed )
			{
				// If disposing equals true, dispose all managed 
				// and unmanaged resources.
				if( disposing )
				{
					// unhook events 
					UnSubscribe();
				}
			}
			disposed = true;
		}

		~CZControl()      
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose( false ) is optimal for readability and maintainability.
			Dispose( false );
		}
		#endregion

		#region " Changed event "
		public event EventHandler Changed;

		protected void OnChanged()
		{
			if ( Changed != null )
				Changed( this, new EventArgs() );
		}
		#endregion

		#region " UnSubscribe/Subscribe "
		protected virtual void Subscribe()
		{
		}

		protected virtual void UnSubscribe()
		{
		}
		#endregion
	}
}
