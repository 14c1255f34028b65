/*
 * Abstract base for combo-box wrappers. Subclasses expose items, selection and a Changed event.
 * The base keeps the wrapped WinForms control and provides InvokeRequired and Invoke, so a setter
 * can re-run itself on the thread that owns the control.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DraroVel
{
	/// <summary>
	/// Summary description for CComboControl.
	/// </summary>
	public abstract class CComboControl
	{
		public delegate void ComboControlHandler (object selectedItem);

		Control Control_;

		public CComboControl (Control control)
		{
			Control_ = control;
		}

		public abstract ICollection AllItems { get; set; }
		public abstract int[] SelectedIndices { get; set; }
		public abstract ICollection SelectedItems { get; set; }
		public abstract event ComboControlHandler Changed;

		#region Method object invocation

		protected delegate void SetAllItemsDelegate (ICollection value);
		protected delegate void SetSelectedIndicesDelegate (int[] value);

		public Control Control
		{
			get { return Control_; }
		}

		protected bool InvokeRequired
		{
			get { return Control_.InvokeRequired; }
		}

		/// <summary>
		/// Runs the delegate synchronously on the control's owning thread through Control.Invoke
		/// and passes back whatever the delegate returns.
		/// </summary>
		protected object Invoke (System.Delegate method, params object[] args)
		{
			object result = Control_.Invoke (method, args);
			return result;
		}

		#endregion
	}
}
