/*
 * Shapes and creates the application's forms through a lazily created static Instance, which can
 * be replaced by a subclass. SetForm sets icon, border, window state and taskbar from the modal
 * flag. It then hands the form to CGui and, when enabled, to the controls changer for each
 * DraroVel the form exposes. Exception display unwraps inner exceptions and falls back to a
 * message box when CreateExceptionForm yields no form, which this class's own CreateExceptionForm
 * always does. While UseStandardForm is true, form creation builds a property grid form for any
 * object.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

namespace DraroVel
{
    public class CFormsFactory
	{
		/// <summary>
		/// Shared instance; the setter lets a derived factory replace it for every caller of
		/// Instance.
		/// </summary>
		protected static CFormsFactory Instance_;

		/// <summary>
		/// Cached after the first read of StandardIcon.
		/// </summary>
		private Icon StandardIcon_ = null;

		private bool UseStandardForm_ = true;
        private bool DoChangeControls_ = false;

		public CFormsFactory()
		{
		}

		public static CFormsFactory Instance
		{
			get
			{
				if (Instance_ == null)
					Instance_ = new CFormsFactory();
				return Instance_;
			}
			set
			{
				Instance_ = value;
			}
		}

		public virtual void SetForm(Form form, bool isModal)
		{
			SetFormIcon(form);
			
			form.IsMdiContainer = false;
			form.ControlBox = true;
            form.StartPosition = FormStartPosition.CenterParent;
            // Non-modal forms open maximized, with minimize and maximize boxes and a taskbar
            // entry. Modal ones open at normal size without them.
            if (!isModal)
				form.WindowState = FormWindowState.Maximized;
			else
				form.WindowState = FormWindowState.Normal;
			form.AutoScale = CGui.AutoScaleForms;
			form.FormBorderStyle = FormBorderStyle.Sizable;
			// Modal forms get a fixed dialog border unless their form parameters mark them
			// resizable; frmComboBox gets it whatever the flag.
			if (isModal &&
				!CFormParameters.GetOrCreateFormParameters(form).ModalFormIsResizable)
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
			if (form is frmComboBox)
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = !isModal;
			form.MinimizeBox = !isModal;
			form.ShowInTaskbar = !isModal;

			CGui.SetControls(form);
            if (CGui.UseDevExpressMenu)
                Menus.CMenuManager.Instance.ChangeMainMenu(form, false);
            if (DoChangeControls)
            {
                // With this class's GetFormDraroVel the result is null unless the form implements
                // IHasDraroVel, so only such forms are changed.
                CDraroVel[] draroVel = GetFormDraroVel(form);
                if (draroVel != null && draroVel.Length > 0)
                    foreach(CDraroVel zControl in draroVel)
                        ControlsCustomization.CControlsChanger.Instance.ChangeControls(form.Controls, zControl);
            }
		}
        public bool DoChangeControls 
        {
            get
            {
                return DoChangeControls_;
            }
            set
            {
                DoChangeControls_ = value;
            }
        }
        /// <summary>
        /// Returns null when the form does not implement IHasDraroVel, otherwise a one element
        /// array.
        /// </summary>
        public virtual CDraroVel[] GetFormDraroVel(Form form)
        {
            CDraroVel[] draroVelArray = null;
            if (form is IHasDraroVel)
                draroVelArray = new CDraroVel[]{((IHasDraroVel)form).DraroVel};
            return draroVelArray;
        }

		public void SetFormReadOnly(Form form, bool isReadOnly)
		{
			if (form is IReadOnly)
				((IReadOnly)form).IsReadOnly = isReadOnly;
		}

		public void SetFormReadOnly(Form form)
		{
			SetFormReadOnly(form, true);
		}

		public System.Drawing.Icon StandardIcon
		{
			get
			{
				// Creates an exception form once just to read its icon; later reads return the
				// cached reference.
				if (StandardIcon_ == null)
				{
					Form form = new DraroVel.Validation.frmException(null);
					StandardIcon_ = form.Icon;
				}
				return StandardIcon_;
			}
		}

		public bool IsStandardIcon(Icon icon)
		{
			// Compared by reference, so only a null icon or that exact cached icon object counts
			// as standard.
			bool ret = 
				icon == null ||
				icon == StandardIcon;
			return ret;
		}

		public virtual void SetFormIcon(Form form)
		{
            // Only a missing or standard icon is replaced, so a form with its own icon keeps it.
            if (IsStandardIcon(form.Icon))
                form.Icon = CGui.Icon;
        }

		/// <summary>
		/// Unwraps one level. The one-argument ShowExceptionForm applies it and so does the
		/// overload it calls, so up to two levels are unwrapped before display.
		/// </summary>
		private Exception GetException(Exception e)
		{
			Exception exception = e;
			if (e.InnerException != null)
				exception = e.InnerException;
			return exception;
		}

		public virtual Form CreateExceptionForm(Exception e)
		{
            return null;
		}

		public DialogResult ShowExceptionForm(Exception e)
		{
			return ShowExceptionForm(GetException(e), false);
		}
		public DialogResult ShowExceptionForm(Exception e, bool showMessageBoxFirst)
		{
			e = GetException(e);

			DialogResult ret = DialogResult.OK;
			Form form = CreateExceptionForm(e);
			// A message box appears when there is no form, and also before the form when
			// showMessageBoxFirst is set; the returned result comes from the last dialog shown.
			if (form == null || (form != null && showMessageBoxFirst))
				ret = CGui.MessageBox(null, e);

			if (form != null)
				ret = CGui.ShowDialog(form);
			return ret;

		}
		public Form CreateTableForm(Table.CCollectionView collectionView)
        {
            Table.frmTable form = new Table.frmTable(collectionView.Table);
            // The view is pointed at the form's table, so both work on the same table instance.
            collectionView.Table = form.Table;
            return form;
		}
        public Form CreateTableForm(Table.CTableCollection table)
        {
            Table.frmTable form = new Table.frmTable(table);
            return form;
        }

		public virtual Form CreateForm(object obj)
		{
			Form form = null;
			// Returns null when UseStandardForm is false; the overload below ignores isNew.
			if (UseStandardForm)
				form = CreateStandardForm(obj);
			return form;
		}
		public virtual Form CreateForm(object obj, bool isNew)
		{
			return CreateForm(obj);
		}

		public virtual bool CanCreateForm(object obj)
		{
			return UseStandardForm;
		}


		public bool UseStandardForm
		{
			get
			{
				return UseStandardForm_;
			}
			set
			{
				UseStandardForm_ = value;
			}
		}

		protected virtual Form CreateStandardForm(object obj)
		{
			Form form = new frmObjectPropertyGrid(obj);
			return form;
		}		
		
	}
}
