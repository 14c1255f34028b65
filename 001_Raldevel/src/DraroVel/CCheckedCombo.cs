/*
 * Hosts a DevExpress PopupContainerEdit inside a panel and uses a CPopupListControl with a checked
 * list box as its dropdown. The edit shows the checked items joined by commas, or EmptyText when
 * nothing is checked. Setup hooks the list's check and list-change events so that each change
 * rebuilds the text and tooltip. SetBoundsCore keeps the panel exactly as tall as the edit, and
 * each resize runs InitLayout to stretch the edit to the panel's width. Colour and font properties
 * are passed through to the edit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DraroVel
{
    public class CCheckedCombo : System.Windows.Forms.Panel, ISupportInitialize, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit fProperties;
        private DevExpress.XtraEditors.PopupContainerEdit popupEdit;

        /// <summary>
        /// Shown in the edit whenever no item is checked.
        /// </summary>
        private string EmptyText_ = "Select Items";

        #region Popup Control
        CPopupListControl popupList = new CPopupListControl();
        #endregion

        #region Initialize
        private System.ComponentModel.Container components = null;

        public CCheckedCombo()
        {
            InitializeComponent();
            // Setup must come after InitializeComponent, because it reads popupEdit.Properties and
            // popupEdit only exists once InitializeComponent has run.
            Setup();            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {              
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        private void InitializeComponent()
        {
            this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.popupEdit = new DevExpress.XtraEditors.PopupContainerEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // fProperties
            // 
            this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.fProperties.Name = "fProperties";
            // 
            // popupEdit
            // 
            this.popupEdit.Cursor = System.Windows.Forms.Cursors.Default;
            this.popupEdit.EditValue = "popupEdit";
            this.popupEdit.Location = new System.Drawing.Point(0, 0);
            this.popupEdit.Name = "popupEdit";
            this.popupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {                                                                              new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                                                                                                          });
            this.popupEdit.Size = new System.Drawing.Size(136, 22);
            this.popupEdit.TabIndex = 0;

            // 
            // CCheckedCombo
            // 
            this.Controls.Add(this.popupEdit);            
            this.Size = new System.Drawing.Size(136, 24);
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private void Setup()
        {
            popupEdit.Properties.ShowPopupCloseButton = false;
            // Attaching popupList here makes the combo button open the checked list as the
            // dropdown.
            popupEdit.Properties.PopupControl = popupList;  
            popupList.CheckedListBox.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(CheckedListBox_ItemCheck);
            // Adding, removing or changing items can change what is checked, so this handler
            // refreshes the text along with check clicks.
            popupList.CheckedListBox.Items.ListChanged += new ListChangedEventHandler(Items_ListChanged);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string EmptyText
        {
            get { return EmptyText_; }
            // A new value appears only at the next text rebuild, for example on a check, list
            // change or resize.
            set { EmptyText_ = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool PopupSizeable
        {
            get { return popupEdit.Properties.PopupSizeable; }
            set { popupEdit.Properties.PopupSizeable = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CPopupListControl PopupListControl
        {
            get { return popupList;}
        }

        #region Other Methods
        /// <summary>
        /// Rebuilds the edit's text and tooltip from the current checked items.
        /// </summary>
        private void TextAndToolTipe()
        {            
            string text = "";
            string tooltip = "";
            if (popupList.CheckedListBox.CheckedItems.Count == 0)
            {
                popupEdit.Text = EmptyText;
                popupEdit.ToolTip  = "";
            }
            else
            {
                // Items whose text is empty are skipped, but they still count toward the tooltip
                // limit. With checked "A", "", "B" the text becomes "A, B" and the tooltip "A" and
                // "B" on two lines.
                for (int i = 0; i < popupList.CheckedListBox.CheckedItems.Count; i++)
                {
                    string s = popupList.CheckedListBox.CheckedItems[i].ToString();

                    if (s != "")
                    {
                        text = text + s + ", ";
                        // Only the first ten checked positions go into the tooltip, so indexes 0
                        // to 9 appear and later items show only in the text.
                        if (i < 10)
                            tooltip = tooltip + s + "\r\n";
                    }
                }
                // TrimEnd removes every trailing comma or space character, so one that ends the
                // last item's own text is removed as well.
                text = text.TrimEnd(", ".ToCharArray());
                tooltip = tooltip.TrimEnd("\r\n".ToCharArray());

                popupEdit.Text = text;
                popupEdit.ToolTip = tooltip;                
            }
        }

        protected override void InitLayout()
        {
            base.InitLayout();
            popupEdit.Width = this.Width;
            TextAndToolTipe();
        }

        private void Items_ListChanged(object sender, ListChangedEventArgs e)
        {
            TextAndToolTipe();
        }


        private void CheckedListBox_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            TextAndToolTipe();
        }
        #endregion

        protected override void SetBoundsCore(int x, int y,
               int width, int height, BoundsSpecified specified)
        {
            // The requested height is ignored. The panel always takes the edit's height, so the 24
            // set in InitializeComponent ends up as the edit's 22.
            base.SetBoundsCore(x, y, width, popupEdit.Height, specified);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // InitLayout runs on every resize so that the edit's width follows the panel's width
            // and the text is refreshed.
            this.InitLayout();
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override Color BackColor
        {
            set { popupEdit.BackColor = value; }
            get { return popupEdit.BackColor; }
        }
        [Browsable(false)]
        public override Image BackgroundImage
        {
            // Always returns null and is hidden from the property grid.
            get { return null; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override Color ForeColor
        {
            set { popupEdit.ForeColor = value; }
            get { return popupEdit.ForeColor; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override System.Drawing.Font Font
        {
            set { popupEdit.Font = value; }
            get { return popupEdit.Font; }
        }
        #region ISupportInitialize 成員

        public void BeginInit()
        {
        }

        /// <summary>
        /// Places the edit back at the panel's origin and matches its width to the panel once
        /// designer initialisation finishes.
        /// </summary>
        public void EndInit()
        {
            popupEdit.Left = 0;
            popupEdit.Top = 0;
            popupEdit.Width = this.Width;
        }

        #endregion
        #region ISupportLookAndFeel 成員

        [Browsable(false)]
        public bool IgnoreChildren
        {
            get { return false; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel
        {
            get
            {
                // Returns the shared default look-and-feel object, not one owned by this control.
                return DevExpress.LookAndFeel.UserLookAndFeel.Default;
            }
        }

        #endregion
    }
}
