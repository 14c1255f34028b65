/*
 * Wraps a DevExpress checked list box in a popup container and, when multiple selection is off,
 * makes it behave as a single-choice list. The constructor builds the designer layout and then
 * hooks the list's ItemChecking event. Each repaint stretches the list over the whole popup.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DraroVel
{
	public class CPopupListControl : DevExpress.XtraEditors.PopupContainerControl
	{
		public CPopupListControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs after InitializeComponent because it resizes the popup and attaches to
			// checkListBox, which only exists once the designer code has run.
			Setup();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkListBox = new DevExpress.XtraEditors.CheckedListBoxControl();
			((System.ComponentModel.ISupportInitialize)(this.checkListBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// checkListBox
			// 
			this.checkListBox.ItemHeight = 16;
			this.checkListBox.Location = new System.Drawing.Point(16, 16);
			this.checkListBox.Name = "checkListBox";
			this.checkListBox.Size = new System.Drawing.Size(128, 120);
			this.checkListBox.TabIndex = 0;
			// 
			// CPopupListControl
			// 
			this.Controls.Add(this.checkListBox);
			this.Size = new System.Drawing.Size(168, 192);
			((System.ComponentModel.ISupportInitialize)(this.checkListBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Public Interface

		/// <summary>
		/// Content serialization lets the designer save the inner list's own settings, such as its
		/// items, through this read-only property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public	CheckedListBoxControl	CheckedListBox
		{
			get {return checkListBox;}
		}

		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public	bool	MultipleSelection
		{
			set {MultipleSelection_			=	value;}
			get {return MultipleSelection_;}
		}


		#endregion

		#region Private Members
		
		private void Setup()
		{
			this.Width	=	196;
			this.Height	=	96;

			this.checkListBox.ItemChecking	+=	new ItemCheckingEventHandler(ItemChecking);
		}

		/// <summary>
		/// On every paint the list is undocked and resized to cover the popup from its top-left
		/// corner, so it follows the popup's current size.
		/// </summary>
		protected override void DrawPanel(DevExpress.Utils.Drawing.GraphicsCache cache, DevExpress.Utils.Drawing.GroupObjectInfoArgs info)
		{
			base.DrawPanel(cache, info);
			checkListBox.Dock		=	DockStyle.None;
			checkListBox.Size		=	new Size(Width, Height);
			checkListBox.Location	=	new Point(0, 0);
		}

		/// <summary>
		/// In single-selection mode every item is cleared before the pending check is applied, so
		/// only the item being checked ends up checked. The handler detaches itself around the loop
		/// so the SetItemChecked calls do not re-enter it.
		/// </summary>
		private void ItemChecking(object sender, ItemCheckingEventArgs e)
		{
			this.checkListBox.ItemChecking	-=	new ItemCheckingEventHandler(ItemChecking);

			if (!MultipleSelection_)
			{
				for (int i = 0; i < this.checkListBox.Items.Count; i++)
					this.checkListBox.SetItemChecked(i, false);
			}

			this.checkListBox.ItemChecking	+=	new ItemCheckingEventHandler(ItemChecking);
		}



		#endregion

		#region Private Fields
		
		DevExpress.XtraEditors.CheckedListBoxControl checkListBox;
		/// <summary>
		/// Defaults to true, matching the DefaultValue attribute, so several items may be checked
		/// unless this is turned off.
		/// </summary>
		private bool MultipleSelection_	=	true;
		private System.ComponentModel.Container components = null;

		#endregion	
	}
}
