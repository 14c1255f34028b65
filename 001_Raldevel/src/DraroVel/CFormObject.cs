/*
 * Binds an edit dialog to one object. The form shows ObjectEdited through a CDraroVel view, OK and
 * Apply validate it and copy it back into ObjectInitial, and Restore clones ObjectInitial again. A
 * separate working copy is used only when the flag allows it and the object is both ICloneable and
 * IReadable; otherwise ObjectEdited is the same instance and edits go straight into it. Button
 * Changed events and view Changed events drive the whole flow. The form must implement
 * IFormObject, and its DialogResult stays Cancel unless the OK button's Apply succeeds.
 */
using System;
using System.Collections ;
using System.Windows.Forms;

namespace DraroVel
{
	public class CFormObject
	{
		private object ObjectInitial_ = null;
		private object ObjectEdited_ = null;
		private bool UseApplyRestore_ = true;
		
		private bool ShowErrorMessages_;
		private Form Form_;
		private CZButton btnOk_ ;
		private CZButton btnCancel_ ;
		private CZButton btnApply_ ;
		private CZButton btnRestore_ ;

		
		private CDraroVel DraroVel_ = new CDraroVel();

		/// <summary>
		/// Any button may be null; Subscribe skips null buttons. Subscribe runs last so all fields
		/// are set before events can arrive.
		/// </summary>
		public CFormObject(Form form, CZButton btnOk, CZButton btnCancel, CZButton btnApply, CZButton btnRestore, bool useApplyRestore )
		{
			Form = form;

			
			this.btnOk = btnOk;
			this.btnCancel = btnCancel;
			this.btnApply = btnApply;
			this.btnRestore = btnRestore;
			

			UseApplyRestore_ = useApplyRestore;

			Subscribe();
		}

		/// <summary>
		/// The Control overloads wrap each control through CZButtonFactory and then chain to the
		/// CZButton constructors.
		/// </summary>
		public CFormObject(Form form, Control btnOk, Control btnCancel, Control btnApply, Control btnRestore, bool useApplyRestore ):this(form,CZButtonFactory.Instance.CreateButton(btnOk),CZButtonFactory.Instance.CreateButton(btnCancel),CZButtonFactory.Instance.CreateButton(btnApply),CZButtonFactory.Instance.CreateButton(btnRestore),useApplyRestore) {}

		public CFormObject(Form form, CZButton btnOk, CZButton btnCancel, CZButton btnApply, CZButton btnRestore):this(form,btnOk,btnCancel,btnApply ,btnRestore,true)
		{
			
		}

		
		public CFormObject(Form form, Control btnOk, Control btnCancel, Control btnApply, Control btnRestore):this(form,CZButtonFactory.Instance.CreateButton(btnOk),CZButtonFactory.Instance.CreateButton(btnCancel),CZButtonFactory.Instance.CreateButton(btnApply),CZButtonFactory.Instance.CreateButton(btnRestore),true) {}


		/// <summary>
		/// Setting this starts a new edit. CloneObject assigns ObjectEdited, whose setter refreshes
		/// the view.
		/// </summary>
		public object ObjectInitial
		{
			set
			{
				ObjectInitial_ = value;
				CloneObject();

			}
			get
			{
				return ObjectInitial_;
			}
		}

		public object ObjectEdited
		{
			set
			{
				ObjectEdited_ = value;
				SetView();

			}
			get
			{
				return ObjectEdited_;
			}
		}

		/// <summary>
		/// A working copy needs cloning to create it and reading to write it back. A null
		/// ObjectInitial gives false.
		/// </summary>
		public bool UseApplyRestore
		{
			get
			{
				bool useApplyRestore = UseApplyRestore_ && ObjectInitial is System.ICloneable && ObjectInitial is BaseClasses.IReadable;
				return useApplyRestore;
			}
		}

		/// <summary>
		/// Collects the object's own validation, if it implements IValidation, and the form's
		/// validation into two separate result sets. If the form cancels and both sets are valid,
		/// it returns false with no message. If either set is invalid, it shows the merged messages
		/// and returns false. Otherwise it writes the edits back and returns true.
		/// </summary>
		public bool Apply()
		{
			DraroVel.Validation.IValidation validatingObject = ObjectEdited as DraroVel.Validation.IValidation;

			DraroVel.Validation.CValidationResults vrObject = new DraroVel.Validation.CValidationResults();
			if(validatingObject!=null)
			{
				vrObject = validatingObject.Validate();
			}

			DraroVel.Validation.CValidationResults vrForm = new DraroVel.Validation.CValidationResults();;
			
			// The Form setter guarantees the cast succeeds.
			IFormObject iTFO = Form as IFormObject;

			System.ComponentModel.CancelEventArgs eFO = new System.ComponentModel.CancelEventArgs( false );
			iTFO.OnValidatingObject(this,eFO,ObjectEdited,vrForm);
			if(eFO.Cancel && vrObject.IsValid && vrForm.IsValid)
				return false;

			if(!vrObject.IsValid || !vrForm.IsValid)
			{
				ShowValidationResults(vrObject,vrForm);
				return false;
			}
			else 
			{ 
				ReadObject();
				return true;
			}
			
		}

		public void Restore()
		{
			CloneObject() ;
			SetView();

		}

		/// <summary>
		/// Assigns through the ObjectEdited property so the view is refreshed as well.
		/// </summary>
		protected void CloneObject()
		{
			if(UseApplyRestore)
				ObjectEdited = ((ICloneable)ObjectInitial).Clone();
			else
				ObjectEdited = ObjectInitial;
		}

		/// <summary>
		/// Without a working copy there is nothing to copy, because edits were already made on the
		/// original.
		/// </summary>
		protected void ReadObject()
		{
			if(UseApplyRestore)
				((BaseClasses.IReadable)ObjectInitial).Read(ObjectEdited);
		}

		protected void ShowValidationResults(DraroVel.Validation.CValidationResults validationResultsObject,DraroVel.Validation.CValidationResults validationResults)
		{
			// The form's results are merged into the object's results so a single message box
			// lists both.
			foreach(System.Collections.DictionaryEntry de in validationResults.Dictionary)
				validationResultsObject.Add(de.Key,(DraroVel.Validation.CValidationResult)de.Value);


			global::DraroVel.Validation.CValidationResults.MessageBox(this.Form,validationResultsObject);
		}


		public CDraroVel DraroVel
		{
			get
			{
				return DraroVel_;
			}
		}

		#region Controls setting and retrieving


		public void SetView()
		{
			this.DraroVel.SetView(ObjectEdited);

			if(btnApply != null)
				btnApply.Enabled = UseApplyRestore;
			if(btnRestore != null)
				btnRestore.Enabled = UseApplyRestore;
		}

		/// <summary>
		/// Errors are logged through CGui.Exception. They are shown to the user only when
		/// ShowErrorMessages is set, and then as the inner exception.
		/// </summary>
		public void SetObject(object controlKey)
		{
			try
			{
				this.DraroVel.SetObject(ObjectEdited,controlKey);
			}
			catch(Exception e)
			{
				CGui.Exception(e);
				 
				if(ShowErrorMessages)
					CGui.MessageBox(Form,e.InnerException);

			}

		}
		


		#endregion

		public bool ShowErrorMessages
		{
			set
			{
				ShowErrorMessages_ = value;
			}
			get
			{
				return ShowErrorMessages_;
			}
		}

		protected Form Form
		{
			get
			{
				return Form_;
			}
			// The IFormObject check here is what Apply relies on. DialogResult starts as Cancel,
			// so any close other than a successful OK reports cancel.
			set
			{
				if(!(value is IFormObject))
					throw new ApplicationException("Form must implement IFormObject interface.");

				Form_ = value ;
				Form_.DialogResult = DialogResult.Cancel ;
			}

		}

		protected CZButton btnOk
		{
			get
			{
				return btnOk_;
			}
			set
			{
				btnOk_ = value;
			}
		}
		protected CZButton btnCancel
		{
			get
			{
				return btnCancel_;
			}
			set
			{
				btnCancel_ = value;
			}
		}

		protected CZButton btnApply
		{
			get
			{
				return btnApply_;
			}
			set
			{
				btnApply_ = value;
			}
		}

		protected CZButton btnRestore
		{
			get
			{
				return btnRestore_;
			}
			set
			{
				btnRestore_ = value;
			}
		}

		#region Event handling

		protected void Subscribe()
		{
			if(btnOk != null) btnOk.Changed += new EventHandler(btnOk_Changed);
			if(btnCancel != null) btnCancel.Changed += new EventHandler(btnCancel_Changed);
			if(btnApply != null) btnApply.Changed += new EventHandler(btnApply_Changed);
			if(btnRestore != null) btnRestore.Changed += new EventHandler(btnRestore_Changed);


			this.DraroVel.Changed +=new CDraroVel.ChangedEventHandler(DraroVel_Changed);

		}

		protected void UnSubscribe()
		{
		}

		/// <summary>
		/// The dialog closes only if Apply succeeds; otherwise it stays open showing the validation
		/// messages.
		/// </summary>
		private void btnOk_Changed(object sender, EventArgs e)
		{
			if(Apply())
			{
				Form.DialogResult = DialogResult.OK ;
				Form.Close();
			}
		}

		private void btnCancel_Changed(object sender, EventArgs e)
		{
			Form.Close();
		}

		private void btnApply_Changed(object sender, EventArgs e)
		{
			Apply();
		}

		private void btnRestore_Changed(object sender, EventArgs e)
		{
			Restore();
		}



		/// <summary>
		/// Each control edit is written into ObjectEdited under that control's key, and then the
		/// whole view is redrawn so dependent fields update.
		/// </summary>
		private void DraroVel_Changed(CZControl zControl, object key)
		{
			SetObject(key);
			SetView();
		}

		#endregion

	}
}
