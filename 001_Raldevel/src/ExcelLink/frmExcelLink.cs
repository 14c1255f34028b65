/*
 * frmExcelLink is a dialog for picking a cell, or a range if allowed, in a running Excel and
 * connecting a CExcelLink to that address. OnLoad builds a CExcelViewList over the workbook and
 * sheet combos and listens to CExcelHelper. When Excel is found, handlers attach to Excel
 * application events so the address box follows the current selection. OnClosing and ExcelDied
 * detach them. Every Excel call runs with the thread culture set to en-US, and the old culture is
 * restored in a finally block.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

namespace ExcelLink
{
	public class frmExcelLink : System.Windows.Forms.Form
	{
		protected TextBox addressBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.ComboBox bookBox;
		private System.Windows.Forms.ComboBox sheetBox;
		protected System.Windows.Forms.Button LessMoreButton;
		protected System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Panel panel2;
		protected System.ComponentModel.Container components = null;
    /// <summary>
    /// The parameterless constructor creates its own link with range selection off. Cancel disposes
    /// the link and sets this field to null, so ExcelLink then returns null.
    /// </summary>
    protected CExcelLink ExcelLink_ = null;
    /// <summary>
    /// The field starts false, and each constructor calls LessMoreButton_Click once, so the dialog
    /// opens collapsed with isSmall_ true.
    /// </summary>
    protected bool isSmall_ = false;

    /// <summary>
    /// The list is created in OnLoad and disposed and cleared in OnClosing. Dispose only reaches it
    /// if OnClosing did not run.
    /// </summary>
    protected CExcelViewList excelViewList = null;
	
		public frmExcelLink()
		{
			InitializeComponent();

      ExcelLink_ = new CExcelLink();
      ExcelLink_.AllowRangeSelection = false;

      LessMoreButton.Click += new EventHandler(LessMoreButton_Click);

      // With isSmall_ false, this direct call takes the collapse branch: height 104, panel1 hidden
      // and the button reading "More >>".
      LessMoreButton_Click(null, null);
		}

    public frmExcelLink(CExcelLink ExcelLink)
    {
      InitializeComponent();

      ExcelLink_ = ExcelLink;

      LessMoreButton.Click += new EventHandler(LessMoreButton_Click);

      LessMoreButton_Click(null, null);
    }

    public CExcelLink ExcelLink
    {
      get
      {
        return ExcelLink_;
      }
    }

    protected override void Dispose(bool disposing)
		{
      ExcelLink_ = null;

      if (excelViewList != null)
        excelViewList.Dispose();

			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

    private void InitializeComponent()
    {
      this.addressBox = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.bookBox = new System.Windows.Forms.ComboBox();
      this.sheetBox = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.LessMoreButton = new System.Windows.Forms.Button();
      this.panel2 = new System.Windows.Forms.Panel();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // addressBox
      // 
      this.addressBox.Location = new System.Drawing.Point(113, 7);
      this.addressBox.Name = "addressBox";
      this.addressBox.Size = new System.Drawing.Size(114, 20);
      this.addressBox.TabIndex = 0;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(20, 7);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(80, 14);
      this.label1.TabIndex = 1;
      this.label1.Text = "Cell address:";
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(127, 7);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(62, 21);
      this.okButton.TabIndex = 2;
      this.okButton.Text = "OK";
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(200, 7);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(62, 21);
      this.cancelButton.TabIndex = 3;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // bookBox
      // 
      this.bookBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.bookBox.Location = new System.Drawing.Point(113, 0);
      this.bookBox.Name = "bookBox";
      this.bookBox.Size = new System.Drawing.Size(234, 21);
      this.bookBox.TabIndex = 4;
      // 
      // sheetBox
      // 
      this.sheetBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.sheetBox.Location = new System.Drawing.Point(113, 28);
      this.sheetBox.Name = "sheetBox";
      this.sheetBox.Size = new System.Drawing.Size(234, 21);
      this.sheetBox.TabIndex = 5;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(20, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(83, 14);
      this.label2.TabIndex = 6;
      this.label2.Text = "Workbook:";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(20, 28);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(83, 14);
      this.label3.TabIndex = 7;
      this.label3.Text = "Worksheet:";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.label3);
      this.panel1.Controls.Add(this.label2);
      this.panel1.Controls.Add(this.sheetBox);
      this.panel1.Controls.Add(this.bookBox);
      this.panel1.Location = new System.Drawing.Point(0, 62);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(347, 77);
      this.panel1.TabIndex = 8;
      // 
      // LessMoreButton
      // 
      this.LessMoreButton.Location = new System.Drawing.Point(273, 7);
      this.LessMoreButton.Name = "LessMoreButton";
      this.LessMoreButton.Size = new System.Drawing.Size(74, 21);
      this.LessMoreButton.TabIndex = 9;
      this.LessMoreButton.Text = "More >>";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.okButton);
      this.panel2.Controls.Add(this.cancelButton);
      this.panel2.Controls.Add(this.LessMoreButton);
      this.panel2.Location = new System.Drawing.Point(0, 28);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(347, 34);
      this.panel2.TabIndex = 10;
      // 
      // frmExcelLink
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(364, 141);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.addressBox);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Name = "frmExcelLink";
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Select Excel Cells";
      this.TopMost = true;
      this.VisibleChanged += new System.EventHandler(this.frmExcelLink_VisibleChanged);
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }


    protected virtual void FillAddressBox(object range)
    {
      // Anything that is not an Excel.Range, such as the empty string passed by BeforeBookClose
      // and CExcelHelper_ExcelDied, clears the box and its Tag.
      if (range is Excel.Range)
      {
        CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        try
        {
          Excel.Range tempRange = (Excel.Range)range;
          string adrString = "";
      
          // When range selection is off, only the top-left cell is kept, so a selection of B2:D5
          // becomes B2.
          if (!ExcelLink_.AllowRangeSelection)
            tempRange = (Excel.Range)tempRange.Cells[1, 1];
          // The address is relative A1 style without dollar signs, for example "B2:D5" when ranges
          // are allowed.
          adrString = tempRange.get_Address(false, false, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);

          // The Tag holds the address that okButton_Click uses, and the Text shows it to the user.
          SetTextBoxTagText(addressBox, adrString, adrString);
        }
        finally
        {
          Thread.CurrentThread.CurrentCulture = oldCulture;
        }
      }
      else
      {
        SetTextBoxTagText(addressBox, null, "");
      }
    }

    delegate void SetTextBoxTagTextDelegate(TextBox textBox, object tag, string text);

    /// <summary>
    /// Callers such as the Excel event handlers may run off the UI thread. In that case the same
    /// call is rerun on the control's thread through a synchronous Invoke.
    /// </summary>
    private void SetTextBoxTagText(TextBox textBox, object tag, string text)
    {
      if (textBox.InvokeRequired)
        textBox.Invoke(new SetTextBoxTagTextDelegate (SetTextBoxTagText), textBox, tag, text);
      else
      {
        textBox.Tag = tag;
        textBox.Text = text;
      }
    }


    protected virtual void okButton_Click(object sender, System.EventArgs e)
    {
      // An empty box keeps the dialog open with no result.
      if (addressBox.Text.Length == 0)
      {
        DialogResult = DialogResult.None;
        return;
      }

      CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      try
      {
      	((Excel._Worksheet)excelViewList.SelectedWorksheet).get_Range(addressBox.Tag.ToString(), Missing.Value).Select();
        ExcelLink_.AddressForRange = addressBox.Tag.ToString();
        // AutoReconnect is off while Connect runs and is set back to true once Connect returns.
        ExcelLink_.AutoReconnect = false;
        ExcelLink_.Connect();
        ExcelLink_.AutoReconnect = true;
      }
      catch(Exception ex)
      {
        // Any failure is written to Trace with the thread id, the time and the method name, then
        // shown in a message box. The return keeps the dialog open, and the finally block still
        // restores the culture.
        Trace.WriteLine(AppDomain.GetCurrentThreadId() + "\t" + DateTime.Now.ToString("HH:mm:ss") + ":"
          + MethodBase.GetCurrentMethod().Name + ":" + "Exception at Ok.");
        Trace.IndentLevel = 4;
        Trace.WriteLine("Message: " + ex.Message);
        Trace.WriteLine("Stack Trace: " + ex.StackTrace);
        Trace.IndentLevel = 0;
        string mes = "Unable to connect! Message: " + ex.Message + " StackTrace: " + ex.StackTrace; 
				MessageBox.Show(mes);

        return;
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = oldCulture;
      }

      // This is reached only when selecting and connecting both succeeded.
      DialogResult = DialogResult.OK;
      Close();
    }

    protected void cancelButton_Click(object sender, System.EventArgs e)
    {
      if (ExcelLink_!=null) ExcelLink_.Dispose();
      ExcelLink_ = null;
      Close();
    }

    /// <summary>
    /// Hooks the dialog to Excel when it opens: the workbook and worksheet lists follow Excel and
    /// pick its workbook and sheet, and the address box follows the selection. OnClosing unhooks it.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      // The delegates are kept in fields so the same instances can later be removed with -=.
      // NewWorkbook and WorkbookActivate share one handler.
      EventDel_SelectionChanged = SheetSelectionChange;
      EventDel_BeforeBookClose = BeforeBookClose;
      EventDel_SheetActivate = SheetActivate;
      EventDel_NewWorkbook = WorkbookActivate;
      EventDel_WorkbookActivate = WorkbookActivate;

      excelViewList = new CExcelViewList(bookBox, sheetBox);
      excelViewList.AutoSetView = true;
      excelViewList.AutoSelectView = true;
      excelViewList.AutoSelectExcel = true;
      excelViewList.SetView();

      CExcelHelper.ExcelFound += new CExcelHelper.ExcelFoundHandler(CExcelHelper_ExcelFound);
      CExcelHelper.ExcelDied += new CExcelHelper.ExcelDiedHandler(CExcelHelper_ExcelDied);
      // If CExcelHelper already has an Application, the found handler runs at once so the address
      // box and the Excel handlers are set up without waiting for an ExcelFound event.
      if (CExcelHelper.Application != null)
        CExcelHelper_ExcelFound();

      base.OnLoad(e);
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      // Removing a newly created delegate works because delegates compare equal when their target
      // and method match.
      CExcelHelper.ExcelFound -= new CExcelHelper.ExcelFoundHandler(CExcelHelper_ExcelFound);
      CExcelHelper.ExcelDied -= new CExcelHelper.ExcelDiedHandler(CExcelHelper_ExcelDied);

      if (excelViewList != null)
      {
        excelViewList.Dispose();
        excelViewList = null;
      }

      // These are the same delegate instances that CExcelHelper_ExcelFound attached.
      if (CExcelHelper.Application!=null)
      {
        CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        try
        {
          CExcelHelper.Application.SheetSelectionChange -= EventDel_SelectionChanged;
          CExcelHelper.Application.WorkbookBeforeClose -= EventDel_BeforeBookClose;
          CExcelHelper.Application.SheetActivate -= EventDel_SheetActivate;
          CExcelHelper.Application.WorkbookActivate -= EventDel_WorkbookActivate;
          CExcelHelper.Application.NewWorkbook -= EventDel_NewWorkbook;
        }
        finally
        {
          Thread.CurrentThread.CurrentCulture = oldCulture;
        }
      }

      base.OnClosing (e);
    }
   
    protected virtual void LessMoreButton_Click(object sender, EventArgs e)
    {
      // Both size limits are cleared first so Height can change, then both are pinned to the new
      // Size so the user cannot resize the form. The form is 176 high when expanded and 104 when
      // collapsed.
      this.MinimumSize = this.MaximumSize = new Size(0, 0);

      if (isSmall_) 
      {
        this.Height = 176;
        panel1.Location = new Point(0, 40);
        panel2.Location = new Point(0, 102);
        panel1.Visible = true;
        LessMoreButton.Text = "<< Hide";
        isSmall_ = false;
      }
      else 
      {
        this.Height = 104;
        panel1.Location = new Point(0, 72);
        panel2.Location = new Point(0, 32);
        panel1.Visible = false;
        LessMoreButton.Text = "More >>";
        isSmall_ = true;
      }

      this.MinimumSize = this.MaximumSize = Size;
    }

    public delegate void visibleChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// The event is static, so its handlers receive visibility changes from every instance, with
    /// the form as sender.
    /// </summary>
    public static event visibleChangedEventHandler visibleChanged;
    protected void frmExcelLink_VisibleChanged(object sender, EventArgs e)
    {
      if (visibleChanged != null) 
      {
        visibleChanged(sender, e);
      }
    }

    private void SheetSelectionChange(object sender, Excel.Range Target)
    {
      FillAddressBox(Target);
    }

    private void BeforeBookClose(Excel.Workbook Wb, ref bool Cancel)
    {
      CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      try
      {
        // The closing workbook is still counted during WorkbookBeforeClose, so a count of 1 means
        // the last workbook is closing and the box is cleared.
        if (CExcelHelper.Application.Workbooks.Count == 1) 
          FillAddressBox("");
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = oldCulture;
      }
    }

    private void SheetActivate(object Sh)
    {
      CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      try
      {
        // A sheet that is not a Worksheet, such as a chart sheet, leaves the box unchanged.
        if (!(Sh is Excel.Worksheet)) return;
        FillAddressBox(CExcelHelper.Application.Selection);
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = oldCulture;
      }
    }

    private void WorkbookActivate(Excel.Workbook Wb)
    {
      CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      try
      {
        // If the current Selection is not a Range, for example a shape, FillAddressBox clears the
        // box.
        FillAddressBox(CExcelHelper.Application.Selection);
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = oldCulture;
      }
    }

    private void CExcelHelper_ExcelFound()
    {
      CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      try
      {
        FillAddressBox(CExcelHelper.Application.Selection);
        // Activate brings the dialog to the front once Excel has been found.
        Activate();
        // Every call adds another set of handlers. They are removed in OnClosing and in
        // CExcelHelper_ExcelDied.
        CExcelHelper.Application.WorkbookBeforeClose += EventDel_BeforeBookClose;
        CExcelHelper.Application.SheetActivate += EventDel_SheetActivate;
        CExcelHelper.Application.WorkbookActivate += EventDel_WorkbookActivate;
        CExcelHelper.Application.NewWorkbook += EventDel_NewWorkbook;
        CExcelHelper.Application.SheetSelectionChange += EventDel_SelectionChanged;
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = oldCulture;
      }
    }

    private void CExcelHelper_ExcelDied()
    {
      // When Application is already null, there is nothing to detach, and only the box and the
      // lists are reset.
      if (CExcelHelper.Application!=null)
      {
        CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        try
        {
          CExcelHelper.Application.SheetSelectionChange -= EventDel_SelectionChanged;
          CExcelHelper.Application.WorkbookBeforeClose -= EventDel_BeforeBookClose;
          CExcelHelper.Application.SheetActivate -= EventDel_SheetActivate;
          CExcelHelper.Application.WorkbookActivate -= EventDel_WorkbookActivate;
          CExcelHelper.Application.NewWorkbook -= EventDel_NewWorkbook;
        }
        finally
        {
          Thread.CurrentThread.CurrentCulture = oldCulture;
        }
      }

      FillAddressBox("");
      addressBox.Tag = null;
      // SetView refreshes the workbook and sheet lists after Excel has gone.
      excelViewList.SetView();
    }

    /// <summary>
    /// These fields hold the delegate instances that are attached and detached in matching pairs.
    /// </summary>
    private Excel.AppEvents_SheetSelectionChangeEventHandler EventDel_SelectionChanged;
    private Excel.AppEvents_WorkbookBeforeCloseEventHandler EventDel_BeforeBookClose;
    private Excel.AppEvents_SheetActivateEventHandler EventDel_SheetActivate;
    private Excel.AppEvents_NewWorkbookEventHandler EventDel_NewWorkbook;
    private Excel.AppEvents_WorkbookActivateEventHandler EventDel_WorkbookActivate;
  }
}
