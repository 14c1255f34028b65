/*
 * A form that edits one trade calculator's inputs in a property grid, runs its calculation and
 * shows a description of the selected input. The constructor first builds the controls, the menu
 * and the grid from the calculator, and only then assigns Calculator; that setter refreshes the
 * view and subscribes to the calculator's events. Each event handler queues its work onto the
 * form's UI thread with BeginInvoke. Button, checkbox and menu clicks run through a form helper's
 * ExecuteMethod, and closing the form unsubscribes and asks a running calculation to stop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;

using DraroVel;
using Settings;

namespace Calculators
{
    public class frmCalculator : XtraForm, IHasSetView
    {
        #region Components

        private IContainer components = null;
        private SimpleButton btnClose;
        private VGridControl vgData;
        private SimpleButton btnCalculate;
        private CheckEdit chbAutoCalculate;
        private Label lblDescription;
        private MenuStrip menuStripMain;
        private ToolStripMenuItem currentCalculatorToolStripMenuItem;
        private HelpProvider helpProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCalculator));
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.vgData = new DevExpress.XtraVerticalGrid.VGridControl();
            this.btnCalculate = new DevExpress.XtraEditors.SimpleButton();
            this.chbAutoCalculate = new DevExpress.XtraEditors.CheckEdit();
            this.lblDescription = new System.Windows.Forms.Label();
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.currentCalculatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.vgData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbAutoCalculate.Properties)).BeginInit();
            this.menuStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(280, 327);
            this.btnClose.LookAndFeel.SkinName = "Money Twins";
            this.btnClose.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 23);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // vgData
            // 
            this.vgData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vgData.Location = new System.Drawing.Point(12, 12);
            this.vgData.LookAndFeel.SkinName = "Money Twins";
            this.vgData.LookAndFeel.UseDefaultLookAndFeel = false;
            this.vgData.Name = "vgData";
            this.vgData.Size = new System.Drawing.Size(368, 278);
            this.vgData.TabIndex = 14;
            // 
            // btnCalculate
            // 
            this.btnCalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCalculate.Location = new System.Drawing.Point(12, 327);
            this.btnCalculate.LookAndFeel.SkinName = "Money Twins";
            this.btnCalculate.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(100, 23);
            this.btnCalculate.TabIndex = 15;
            this.btnCalculate.Text = "Calculate";
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // chbAutoCalculate
            // 
            this.chbAutoCalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbAutoCalculate.Location = new System.Drawing.Point(118, 329);
            this.chbAutoCalculate.Name = "chbAutoCalculate";
            this.chbAutoCalculate.Properties.Caption = "Auto Calculate";
            this.chbAutoCalculate.Size = new System.Drawing.Size(104, 18);
            this.chbAutoCalculate.TabIndex = 16;
            this.chbAutoCalculate.Visible = false;
            this.chbAutoCalculate.CheckedChanged += new System.EventHandler(this.chbAutoCalculate_CheckedChanged);
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.Location = new System.Drawing.Point(12, 293);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(368, 29);
            this.lblDescription.TabIndex = 17;
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.currentCalculatorToolStripMenuItem});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(392, 24);
            this.menuStripMain.TabIndex = 18;
            this.menuStripMain.Text = "menuStrip1";
            this.menuStripMain.Visible = false;
            // 
            // currentCalculatorToolStripMenuItem
            // 
            this.currentCalculatorToolStripMenuItem.Name = "currentCalculatorToolStripMenuItem";
            this.currentCalculatorToolStripMenuItem.Size = new System.Drawing.Size(124, 20);
            this.currentCalculatorToolStripMenuItem.Text = "Current Calculator";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "MireRo Exotic Options Calculator.chm";
            // 
            // frmCalculator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 362);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.chbAutoCalculate);
            this.Controls.Add(this.btnCalculate);
            this.Controls.Add(this.vgData);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.menuStripMain);
            this.helpProvider.SetHelpKeyword(this, "");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.LookAndFeel.SkinName = "Money Twins";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "frmCalculator";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Calculator";
            ((System.ComponentModel.ISupportInitialize)(this.vgData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbAutoCalculate.Properties)).EndInit();
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CFormHelper formHelper;
        private CCalculatorTradeBase calculator;
        private CPropertiesVgView dataView;

        public frmCalculator(CCalculatorTradeBase calculator)
        {
            InitializeComponent();
            // Setup must run before the Calculator assignment, because the setter calls SetView,
            // which uses dataView, and dataView is created only in SetupVg.
            Setup(calculator);
            Calculator = calculator;
        }


        #region Setup

        private void Setup(CCalculatorTradeBase calculator)
        {
            SetupControls(calculator);
            SetupMenu(calculator);
            SetupVg(calculator);
        }

        private void SetupControls(CCalculatorTradeBase calculator)
        {
            // The window caption and the single top-level menu item both take the calculator's
            // FormDescription.
            currentCalculatorToolStripMenuItem.Text = Text = calculator.FormDescription;
            
            // While the auto-calculate checkbox is not visible, the Calculate button is hidden for
            // calculators that calculate automatically.
            if (!chbAutoCalculate.Visible)
                btnCalculate.Visible = !calculator.AutoCalculate;

            helpProvider.SetHelpKeyword(this, calculator.HelpKeyword);
        }

        private void SetupMenu(CCalculatorTradeBase calculator)
        {
            System.Collections.Generic.List<BaseClasses.Pair<string, EventHandler>> menu = calculator.Menu;

            // A null Menu removes the menu strip entirely. Otherwise each pair adds a drop-down
            // item captioned with its First string, and every item is routed to menuItem_Click
            // rather than to the pair's own handler.
            if (menu == null)
            {
                MainMenuStrip = null;
                Controls.Remove(menuStripMain);
            }
            else
                foreach (BaseClasses.Pair<string, EventHandler> pair in menu)
                    currentCalculatorToolStripMenuItem.DropDownItems.Add(pair.First, null, new EventHandler(menuItem_Click));
        }

        private void SetupVg(CCalculatorTradeBase calculator)
        {
            dataView = new CPropertiesVgView(vgData, calculator, calculator.PropertiesInfo, false);
            // Selection changes in the grid drive the text of lblDescription.
            dataView.SelectedPropertyChanged += new CPropertiesVgView.SelectedPropertyChangedEventHandler(dataView_SelectedPropertyChanged);
            dataView.ExpandRow(CPropertiesVgView.GetCategoryName("Monitoring Dates"), false);
        }

        #endregion 


        #region Properties

        public CCalculatorTradeBase Calculator
        {
            get { return calculator; }
            // Subscribe adds handlers to the new value. Unsubscribe, called only from OnClosing,
            // removes them from whatever Calculator holds at that moment.
            set
            {
                calculator = value;
                SetView();
                Subscribe();
            }
        }

        public string CurrentRowCaption
        {
            get
            {
                // Assumes a grid row has focus, because FocusedRow is dereferenced without a
                // check.
                string result = vgData.FocusedRow.Properties.Caption;
                return result;
            }
        }

        public string Description
        {
            set { lblDescription.Text = value; }
        }


        #endregion 


        #region View

        private void SetView()
        {
            // The grid is locked while a calculation runs. Calculate is enabled only for manual
            // calculators, and the checkbox only when the calculator is idle and synchronous.
            vgData.Enabled = !Calculator.IsCalculating;
            btnCalculate.Enabled = !Calculator.AutoCalculate;
            chbAutoCalculate.Enabled = !Calculator.IsCalculating && !Calculator.IsAsynchronous;
            chbAutoCalculate.Checked = Calculator.AutoCalculate;
            dataView.SetView(true);
        }

        /// <summary>
        /// The explicit interface implementation lets outside code refresh the form through
        /// IHasSetView; it delegates to the private SetView.
        /// </summary>
        void IHasSetView.SetView()
        {
            SetView();
        }

        #endregion 


        #region Calculator

        #region FormHelper

        private CFormHelper FormHelper
        {
            get
            {
                if (formHelper == null)
                    formHelper =  new CFormHelper(this);
                return formHelper;
            }
        }

        #endregion 
        
        #region Subscription

        private void Subscribe()
        {
            Calculator.UpdatePropertiesInfo += OnUpdatePropertiesInfo;
            Calculator.CalculationResultsChanged += OnCalculationResultsChanged;
            Calculator.CalculationFinished += OnCalculationFinished;
        }

        private void Unsubscribe()
        {
            Calculator.UpdatePropertiesInfo -= OnUpdatePropertiesInfo;
            Calculator.CalculationResultsChanged -= OnCalculationResultsChanged;
            Calculator.CalculationFinished -= OnCalculationFinished;
        }

        #endregion 
        
        #region handlers

        private void OnUpdatePropertiesInfo(object sender, EventArgs e)
        {
            // BeginInvoke returns at once, so the code raising the event never waits for the UI
            // work to finish.
            BeginInvoke(new ThreadStart(UpdatePropertiesInfoMethod));
        }

        private void OnCalculationResultsChanged(object sender, EventArgs e)
        {
            BeginInvoke(new ThreadStart(SetView));
        }

        private void OnCalculationFinished(object sender, EventArgs e)
        {
            BeginInvoke(new ThreadStart(CalculationFinished));
        }

        #endregion 

        #region CalculatorRunMethods

        /// <summary>
        /// Replacing PropertiesInfo rebuilds the grid, so the focused row and the map of expanded
        /// rows are captured first and then restored by name.
        /// </summary>
        private void UpdatePropertiesInfoMethod()
        {
            string currentRow = dataView.FocusedRowName;
            System.Collections.Generic.Dictionary<string, bool> ExpandedRows = dataView.ExpandedRowsNames;
            dataView.PropertiesInfo = Calculator.PropertiesInfo;
            dataView.ExpandedRowsNames = ExpandedRows;
            dataView.FocusedRowName = currentRow;
        }
 
        /// <summary>
        /// For asynchronous runs this undoes what CalculateClick set when the run started: the wait
        /// cursor and the Stop Calculation caption. Any exception the calculator stored is then
        /// shown in a message box.
        /// </summary>
        private void CalculationFinished()
        {
            if (Calculator.IsAsynchronous)
            {
                Cursor = Cursors.Default;
                btnCalculate.Text = "Calculate";
            }

            if (Calculator.CalculationException != null)
                CGui.MessageBox(this, Calculator.CalculationException);
        }

        #endregion 

        #region Events Handlers

        private void menuItem_Click(object sender, EventArgs e)
        {
            // ProcessMenuItem is invoked by name through CMethod, with the clicked item as its
            // only argument.
            FormHelper.ExecuteMethod(new CMethod(this, "ProcessMenuItem", new object[] { sender }));
        }

        private void ProcessMenuItem(ToolStripMenuItem item)
        {
            // Clicks are ignored while a calculation runs. Otherwise the first Menu pair whose
            // text matches the clicked caption has its handler called, with the focused row
            // caption as sender and null as the event args.
            if (!Calculator.IsCalculating)
            {
                foreach (BaseClasses.Pair<string, EventHandler> pair in Calculator.Menu)
                    if (pair.First == item.Text)
                    {
                        pair.Second(CurrentRowCaption, null);
                        break;
                    }
            }
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            FormHelper.ExecuteMethod(new ThreadStart(CalculateClick));
        }

        private void CalculateClick()
        {
            // For asynchronous calculators the button toggles: a click during a run sets
            // IsStopped, and a click while idle sets the busy cursor and caption before starting.
            // Synchronous calculators just call Calculate.
            if (Calculator.IsAsynchronous)
                if (Calculator.IsCalculating)
                    Calculator.IsStopped = true;
                else
                {
                    Cursor = Cursors.WaitCursor;
                    btnCalculate.Text = "Stop Calculation";
                    Calculator.Calculate();
                }
            else
                Calculator.Calculate();
        }
        

        private void chbAutoCalculate_CheckedChanged(object sender, EventArgs e)
        {
            FormHelper.ExecuteMethod(new ThreadStart(AutoCalculateChanged));
        }

        private void AutoCalculateChanged()
        {
            Calculator.AutoCalculate = chbAutoCalculate.Checked;
        }

        #endregion 

        #endregion 

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void dataView_SelectedPropertyChanged(CPropertyInfo property)
        {
            // A null property shows a prompt to select a parameter; a property with a null or
            // empty Description shows a no-description note.
            string newText = property != null ? property.Description : "Select a parameter to view its description.";
            if (string.IsNullOrEmpty(newText))
                newText = "No description available for the selected parameter.";

            lblDescription.Text = newText;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Unsubscribing comes first so that late calculator events no longer queue work onto a
            // closing form. After that, a running calculation is asked to stop.
            Unsubscribe();
            if (Calculator.IsCalculating)
                Calculator.IsStopped = true;
        }
    }
 }
