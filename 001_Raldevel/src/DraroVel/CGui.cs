using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using DraroVel.Table;
using DraroVel.Validation;
#pragma warning disable 1591
namespace DraroVel
{
	/// <summary>
	/// Standard GUI application output messages.
	/// Standard methods for access to main mdi window.
	/// All GUI forms must to use this class to simple show messages instead of MessageBox built-in class.
	/// </summary>
	public class CGui
	{
		private static bool UseDevExpressMenu_ = true;

        /// <summary>
		/// With or without details.
		/// </summary>
        private static bool ShowExceptionDetails_ = true;

		private static Form MainForm_;
		
		/// <summary>
		/// Form titile.
		/// </summary>
		private static string FormText_ = "Program";
		
		/// <summary>
		/// All exceptions.
		/// </summary>
		private static ArrayList Exceptions_ = new ArrayList();
		
		/// <summary>
		/// Modal forms.
		/// </summary>
		private static ArrayList ModalForms_ = new ArrayList();
		
		/// <summary>
		/// Forms auto scale.
		/// </summary>
		private static bool AutoScaleForms_;
		
		/// <summary>
		/// Icon of main form.
		/// </summary>
		private static System.Drawing.Icon Icon_;
		
		/// <summary>
		/// Not displayed exceptions types.
		/// </summary>
		private static List<Type> UnregisteredExceptions_;
		
		/// <summary>
		/// MDI client window.
		/// </summary>
		private static Form MainMdiForm_;
		
		/// <summary>
		/// Last exception with stack trace.
		/// </summary>
		public static Exception LastException;

		/// <summary>
		/// Standard class.
		/// </summary>
		private CGui()
		{

		}
		
		/// <summary>
		/// With or without details.
		/// </summary>
		public static bool ShowExceptionDetails
        {
            get
            {
                return ShowExceptionDetails_;
            }
            set
            {
                ShowExceptionDetails_ = value;
            }
        }

		/// <summary>
		/// Display exception as MessageBox(...) standard method.
		/// </summary>
		/// <returns></returns>
		public static DialogResult MessageBox(IWin32Window owner, string text,
			MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return System.Windows.Forms.MessageBox.Show(owner, 
				text, FormText,
				buttons,
				icon);
		}

		/// <summary>
		/// Display exception as MessageBox(...) standard method.
		/// </summary>
		/// <returns></returns>
		public static DialogResult MessageBox(IWin32Window owner, string text)
		{
			return MessageBox(owner, text, MessageBoxButtons.OK, MessageBoxIcon.None);
		}
		
		/// <summary>
		/// Display exception as MessageBox(...) standard method.
		/// </summary>
		/// <returns></returns>
		public static DialogResult MessageBox(IWin32Window owner, System.Exception exception)
		{
			string standardMessage = "An error has occured.";
			
			return MessageBox(owner, exception, standardMessage, false);
		}
		
		/// <summary>
		/// Display exception as MessageBox(...) standard method.
		/// </summary>
		/// <returns></returns>
		public static DialogResult MessageBox(IWin32Window owner, System.Exception exception,
			string standardMessage, bool includeStandardMessage)
		{
			// The user-facing text comes from the exceptions factory; details are shown only
			// through the dedicated form below.
			string standardOutputMessage = DraroVel.Validation.CExceptionsFactory.Instance.GetExceptionUserDescription(exception, standardMessage, includeStandardMessage);
			MessageBoxIcon icon = MessageBoxIcon.Error;
			IUserException userException = exception as IUserException;

			if (userException != null)
			{
				// User exceptions marked IsGood are shown as information instead of an error.
				icon = userException.IsGood ? MessageBoxIcon.Information : MessageBoxIcon.Error;
			}
			
			DialogResult result = DialogResult.OK;
			
			if (ShowExceptionDetails)
			{
				frmExceptionMessageBox form = new frmExceptionMessageBox(exception, standardOutputMessage, icon);
				
				// Registers the dialog in ModalForms while it is open.
				SetModalForm(form);

			    result = form.ShowDialog(owner);
			}
			else
			{
				result = MessageBox(owner,
					standardOutputMessage,
					MessageBoxButtons.OK,
					icon);
			}			

			return result;
		}
		
		/// <summary>
		/// Display exception as MessageBox(...) standard method.
		/// </summary>
		/// <returns></returns>
		public static DialogResult MessageBox(IWin32Window owner, System.Exception exception, bool debugInfo)
		{
			if (debugInfo)
			{
				// Only the first inner exception is included; deeper levels are dropped.
				string info = exception.Message + "\n" + exception.StackTrace + "\n";

				if (exception.InnerException != null)
				{
					info += exception.InnerException.Message + "\n" + exception.InnerException.StackTrace;
				}

                return MessageBox(owner, info, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				return MessageBox(owner, exception);
			}
		}

		/// <summary>
		/// Standard application question.
		/// </summary>
		/// <param name="question"></param>
		/// <returns></returns>
		public static bool MessageBoxAsk(string question)
		{
			// No owner is passed, so the question is not parented to a specific window.
			DialogResult result = MessageBox(
				null,
				question, 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question);

			bool answer = result == DialogResult.Yes;

			return answer;
		}

		/// <summary>
		/// Form text.
		/// </summary>
		public static string FormText
		{
			get
			{
				return FormText_; 
			}
			set
			{
				FormText_ = value; 
			}
		}
		
		/// <summary>
		/// Icon.
		/// </summary>
		public static Icon Icon
		{
			get
			{
				return Icon_; 
			}
			set
			{
				Icon_ = value; 
			}
		}
		
		/// <summary>
		/// If true - form rezises corectly after scrolling.
		/// </summary>
		public static bool AutoScaleForms
		{
			get
			{
				return AutoScaleForms_; 
			}
			set
			{
				AutoScaleForms_ = value; 
			}
		}

		/// <summary>
		/// If set true DevExpress menu instead of Win32 menu is default.
		/// </summary>
		public static bool UseDevExpressMenu
		{
			get
			{
				return UseDevExpressMenu_; 
			}
			set
			{
				UseDevExpressMenu_ = value; 
			}
		}

		/// <summary>
		/// Standard application icon from relate libs.
		/// </summary>
		private static Icon StandardIcon
		{
			get
			{
				return CFormsFactory.Instance.StandardIcon;
			}
		}
		
		/// <summary>
		/// If argument icon was inittialized with StandardIcon.
		/// </summary>
		/// <param name="icon"></param>
		/// <returns></returns>
		private static bool IsStandardIcon(Icon icon)
		{
			return CFormsFactory.Instance.IsStandardIcon(icon);
		}
		
		/// <summary>
		/// Standard forms settings.
		/// </summary>
		protected static void SetForm(Form form, bool isModal)
		{
			CFormsFactory.Instance.SetForm(form, isModal);
		}

		/// <summary>
		/// Set not resizabel form.
		/// </summary>
		public static void SetNotResizableTag(Form form, bool on)
		{
			if (on)
			{
				TagAddKey(form, enmFormTagKeys.NotResizable);
			}
			else
			{
				TagRemoveKey(form, enmFormTagKeys.NotResizable);
			}
		}

		public enum enmFormTagKeys
		{
			NotResizable,
		}

		/// <summary>
		/// Tags hold a single key: TagContains compares the whole tag, TagAddKey replaces it, and
		/// TagRemoveKey clears it whatever the key.
		/// </summary>
		public static bool TagContains(Form form, object key)
		{
			// Throws if the form's Tag is null or not a string.
			return TagContains((string)form.Tag, key);
		}
		
		public static void TagAddKey(Form form, object key)
		{
			form.Tag = TagAddKey((string)form.Tag, key);
		}

		public static void TagRemoveKey(Form form, object key)
		{
			form.Tag = TagRemoveKey((string)form.Tag, key);
		}

		public static bool TagContains(string tag, object key)
		{
			return tag.Equals(key.ToString());
		}

		public static string TagAddKey(string tag, object key)
		{
			return key.ToString();
		}

		public static string TagRemoveKey(string tag, object key)
		{
			return "";
		}
		
		/// <summary>
		/// Standard colllection of form window/dialog visual controls settings.
		/// </summary>
		public static void SetControls(Control.ControlCollection controlCollection)
		{		
			foreach (Control control in controlCollection)
			{
				// Only leaf controls are styled; a button that contains child controls is recursed
				// into and not changed itself.
				if (control.Controls != null && control.Controls.Count != 0)
				{
					SetControls(control.Controls);
				}
				else
				{
					if (control is ButtonBase)
					{
						ButtonBase btn = (ButtonBase)control;
						btn.FlatStyle = FlatStyle.System;
					}
				}
			}
		}
		
		/// <summary>
		/// Standard colllection of form window/dialog visual controls settings.
		/// </summary>
		public static void SetControls(Form form)
		{
			SetControls(form.Controls);
		}
		
		/// <summary>
		/// Standard form window/dialog settings as modal (dialog)
		/// </summary>
		public static void SetModalForm(Form form)
		{
			SetForm(form, true);
			
			// Load adds the form to ModalForms and Closed removes it, each handler detaching
			// itself.
			form.Load += new EventHandler(ModalForm_Load);
			
			form.Visible = false;
			// A dialog cannot be an MDI child, so the parent is cleared before ShowDialog.
			form.MdiParent = null;
		}
		
		/// <summary>
		/// Standard form window/dialog settings as nom modal (non dialog)
		/// </summary>
		public static void SetNonModalForm(Form form)
		{
			SetForm(form, false);
		}
		
		public static DialogResult ShowDialog(IWin32Window owner, Form form)
		{
			SetModalForm(form);
			
			DialogResult result = form.ShowDialog(owner);
			
			return result;
		}

        public static DialogResult ShowDialog(Form form)
        {
            return ShowDialog(null, form);
        }
		
		/// <summary>
		/// Client window/dialog of MDI window.
		/// </summary>
		public static Form MainMdiForm
		{
			get
			{                
				if (MainMdiForm_ == null)
                {
                    // Falls back to an exception form when no main window is set, so AddMdiForm
                    // only works once a real MDI container is assigned.
                    MainMdiForm_ = new frmException(new  Exception());
                }

				return MainMdiForm_;
			}
			set
			{
				MainMdiForm_ = value; 
			}
		}

		/// <summary>
		/// Display as standard MDI child form/window/dialog.
		/// </summary>
		/// <param name="form"></param>
		public static void AddMdiForm( Form form)
		{
			form.MdiParent = MainMdiForm;
			
			SetForm(form, false);
			
			form.Show();
		}
		
		/// <summary>
		/// GUI
		/// </summary>
		private static int Wait_ = 0;
		
		/// <summary>
		/// Calls nest; the wait cursor stays until as many WaitMinus calls have been made. DoEvents
		/// runs before the cursor changes so pending painting completes.
		/// </summary>
		public static void WaitPlus(bool doEvents)
		{
			if (doEvents) Application.DoEvents();
			Wait_++;
			Cursor.Current = Cursors.WaitCursor;
		}
		
		public static void WaitPlus()
		{
			WaitPlus(true);
		}
		
		public static void WaitMinus()
		{			
			// Extra WaitMinus calls clamp the count at 0 instead of going negative.
			if (--Wait_ <= 0)
			{
				Wait_ = 0;

				Cursor.Current = Cursors.Default;
			}
		}
		
		public static Form CreateLastExceptionForm()
		{
			frmException form = new frmException(LastException);
			
			return form;
		}

		/// <summary>
		/// Only for debug fast view exceptions.
		/// </summary>		
		public static void Exception(Exception exception)
		{
            // Types in UnregisteredExceptions are dropped entirely and do not become
            // LastException; the match is exact, not by subclass.
            if (exception != null && !UnregisteredExceptions.Contains(exception.GetType()))
			{
				string exceptionString = ExceptionMessage(exception);
				
				Trace.WriteLine(exceptionString);
				
				Debug.WriteLine(exceptionString);
				
				LastException = exception;
				AddException(exception);                
			}			
		}
		
		public static string ExceptionMessage(Exception exception)
		{
			string s = "";

			if (exception != null)
			{
				for (Exception E = exception; E != null; E = E.InnerException)
				{
					// The timestamp is the logging time, not the time the exception was thrown.
					s += E == exception ? 
						"--- " + DateTime.Now.ToString() + " EXCEPTION ---\r\n" : 
						"\r\n--- INNER EXCEPTION ---\r\n";

					s += E.Message + "\r\n";
					s += E.StackTrace + "\r\n";
				}
				s += "--- END ---\r\n";
			}
			
			return s;
		}
		
		/// <summary>
		/// All exceptions.
		/// </summary>		
		public static ArrayList Exceptions
		{
			get
			{
				return Exceptions_;
			}
		}

		/// <summary>
		/// Add exception to cache for view.
		/// </summary>		
		public static void AddException(Exception e)
		{
			// Past 1000 entries the oldest 100 are dropped, keeping the log between about 901 and
			// 1001.
			if (Exceptions.Count > 1000) Exceptions.RemoveRange(0, 100);
			
			Exceptions.Add(e);
		}
		
		public static Form CreateExceptionsForm()
		{
			// Builds a grid of Message and StackTrace over the live exception list; rows open in
			// frmException.
			CTableMap tableMap = new CTableMap(typeof(Exception), true);
			tableMap.Add("Message");
			tableMap.Add("StackTrace");
			
			CCollectionView collectionView = new CCollectionView(Exceptions, 
                new CTableCollection(new C1.Win.C1FlexGrid.C1FlexGrid(), tableMap));
			
			collectionView.FormType = typeof(frmException);
			
			frmTable form = new frmTable(collectionView.Table);
			form.Text = "Exceptions";
			
			return form;
		}
		
		/// <summary>
		/// Not displayed exceptions types.
		/// </summary>		
		public static List<Type> UnregisteredExceptions
		{
			get
			{
				if (UnregisteredExceptions_ == null) UnregisteredExceptions_ = new List<Type>();
				
				return UnregisteredExceptions_;
			}
		}

		/// <summary>
		/// List of modal forms.
		/// </summary>		
		public static ArrayList ModalForms
		{
			get
			{
				return ModalForms_;
			}
		}

		private static void ModalForm_Load(object sender, EventArgs e)
		{
			Form form = sender as Form;

			if (form != null)
			{
				ModalForms.Add(form);

				form.Load -= new EventHandler(ModalForm_Load);
				form.Closed += new EventHandler(ModalForm_Closed);
			}
		}
		
		private static void ModalForm_Closed(object sender, EventArgs e)
		{
			Form form = sender as Form;

			if (form != null)
			{
				// Removes by reference, so a form registered twice leaves one entry.
				ModalForms.Remove(sender);

				form.Closed -= new EventHandler(ModalForm_Closed);
			}
		}
		
		public static void SetFormIsResizable(Form form)
		{
			CFormParameters.SetFormIsResizable(form);
		}
	}

}
