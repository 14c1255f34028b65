using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using DraroVel;

namespace Calculators
{
    /// <summary>
    /// Main window of the calculators: an MDI container whose Calculators menu lists the
    /// registered calculators and opens a new calculator window for the one chosen.
    /// </summary>
    public class frmCalculatorsGui : XtraForm
    {
        #region Components

        private IContainer components = null;
        private MenuStrip menuStripMain;
        private ToolStripMenuItem calculatorsToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem calculatorSettingsToolStripMenuItem;
        private ToolStripMenuItem windowToolStripMenuItem;
        private ToolStripMenuItem cascadeToolStripMenuItem;
        private ToolStripMenuItem tileToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblStatus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.calculatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculatorSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStripMain.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calculatorsToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.windowToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.MdiWindowListItem = this.windowToolStripMenuItem;
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(784, 24);
            this.menuStripMain.TabIndex = 0;
            // 
            // calculatorsToolStripMenuItem
            // 
            this.calculatorsToolStripMenuItem.Name = "calculatorsToolStripMenuItem";
            this.calculatorsToolStripMenuItem.Size = new System.Drawing.Size(78, 20);
            this.calculatorsToolStripMenuItem.Text = "Calculators";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calculatorSettingsToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // calculatorSettingsToolStripMenuItem
            // 
            this.calculatorSettingsToolStripMenuItem.Name = "calculatorSettingsToolStripMenuItem";
            this.calculatorSettingsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.calculatorSettingsToolStripMenuItem.Text = "Calculator Settings...";
            this.calculatorSettingsToolStripMenuItem.Click += new System.EventHandler(this.calculatorSettingsToolStripMenuItem_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeToolStripMenuItem,
            this.tileToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.windowToolStripMenuItem.Text = "Window";
            // 
            // cascadeToolStripMenuItem
            // 
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            this.cascadeToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.cascadeToolStripMenuItem.Text = "Cascade";
            this.cascadeToolStripMenuItem.Click += new System.EventHandler(this.cascadeToolStripMenuItem_Click);
            // 
            // tileToolStripMenuItem
            // 
            this.tileToolStripMenuItem.Name = "tileToolStripMenuItem";
            this.tileToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.tileToolStripMenuItem.Text = "Tile";
            this.tileToolStripMenuItem.Click += new System.EventHandler(this.tileToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.aboutToolStripMenuItem.Text = "About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 540);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(784, 22);
            this.statusStrip.TabIndex = 1;
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(769, 17);
            this.lblStatus.Spring = true;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStatus.Text = "Choose a calculator from the Calculators menu.";
            // 
            // frmCalculatorsGui
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStripMain);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "frmCalculatorsGui";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Calculators";
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CCalculatorsGui CalculatorsGui_;

        public frmCalculatorsGui(CCalculatorsGui calculatorsGui)
        {
            InitializeComponent();
            CalculatorsGui_ = calculatorsGui;
            Text = CGui.FormText;
            if (CGui.Icon != null)
                Icon = CGui.Icon;
        }

        #region Setup

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetupCalculatorsMenu();
        }

        /// <summary>
        /// One item for each calculator, captioned by its TypeDescription; a separator follows a
        /// calculator that asks for a border in the menu.
        /// </summary>
        private void SetupCalculatorsMenu()
        {
            calculatorsToolStripMenuItem.DropDownItems.Clear();
            foreach (CCalculatorTradeBase calculator in CalculatorsGui_.Calculators)
            {
                ToolStripItem item = calculatorsToolStripMenuItem.DropDownItems.Add(calculator.TypeDescription, null, new EventHandler(calculatorMenuItem_Click));
                item.ToolTipText = calculator.HelpDescription;
                item.MouseEnter += new EventHandler(calculatorMenuItem_MouseEnter);
                if (calculator.UseBorderInMenu)
                    calculatorsToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            }
        }

        #endregion

        #region Calculators

        /// <summary>
        /// Opens a new calculator window on a copy of the chosen calculator.
        /// </summary>
        public frmCalculator OpenCalculator(string typeDescription)
        {
            CCalculatorTradeBase calculator = CalculatorsGui_.GetCalculator(typeDescription).Clone();
            frmCalculator form = new frmCalculator(calculator);
            CGui.AddMdiForm(form);
            return form;
        }

        private void calculatorMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CGui.WaitPlus();
                OpenCalculator(((ToolStripItem)sender).Text);
            }
            catch (Exception exception)
            {
                CGui.MessageBox(this, exception);
            }
            finally
            {
                CGui.WaitMinus();
            }
        }

        private void calculatorMenuItem_MouseEnter(object sender, EventArgs e)
        {
            lblStatus.Text = ((ToolStripItem)sender).ToolTipText;
        }

        #endregion

        #region Menu

        /// <summary>
        /// Edits the calculator settings; applied settings are saved, so new calculators and the
        /// next start use them.
        /// </summary>
        private void calculatorSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Settings.frmObject form = new Settings.frmObject(CCalculatorsSettings.Instance, false, true, false);
                CGui.ShowDialog(this, form);
                CCalculatorsSettings.Instance.SaveSettings();
            }
            catch (Exception exception)
            {
                CGui.MessageBox(this, exception);
            }
        }

        private void cascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void tileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CGui.ShowDialog(this, new frmAbout());
        }

        #endregion
    }
}
