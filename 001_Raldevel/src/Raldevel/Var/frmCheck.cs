/*
 * A form that shows a small two-level tree grid and can run a long loop on a background thread.
 * When the form loads, the grid is filled with six sample rows, and two of those rows become
 * top-level tree nodes. The button starts a single low-priority background thread, which writes a
 * changing text into the button through Invoke. A volatile stop flag is set when the form is
 * disposed. The flag ends the loop and stops queued UI delegates from touching disposed controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;



namespace Raldevel.Var
{
	/// <summary>
	/// Summary description for frmCheck.
	/// </summary>
	public class frmCheck : System.Windows.Forms.Form
	{
        private C1.Win.C1FlexGrid.C1FlexGrid fg;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.Windows.Forms.ComboBox cmbBooks;
        private System.Windows.Forms.Label lblBook;
        private System.Windows.Forms.ComboBox cmbCtpt;
        private System.Windows.Forms.ComboBox cmbBranch;
        private System.Windows.Forms.ComboBox cmbAsset;
        private DraroVel.Table.CGrid mgrd;
        /// <summary>
        /// Once set, this field is never cleared, so the button starts the worker at most once per
        /// form.
        /// </summary>
        private System.Threading.Thread thr = null;
        /// <summary>
        /// Declared volatile so that the worker thread sees the write made during Dispose.
        /// </summary>
        private volatile bool stopCalc = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        public frmCheck()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            SetFilters();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Set before the components are disposed, so the worker loop stops and any
				// delegate it has queued skips its UI work.
				stopCalc = true;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmCheck));
            this.fg = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.button1 = new System.Windows.Forms.Button();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.cmbBooks = new System.Windows.Forms.ComboBox();
            this.lblBook = new System.Windows.Forms.Label();
            this.cmbCtpt = new System.Windows.Forms.ComboBox();
            this.cmbBranch = new System.Windows.Forms.ComboBox();
            this.cmbAsset = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.fg)).BeginInit();
            this.SuspendLayout();
            // 
            // fg
            // 
            this.fg.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.fg.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.fg.AutoClipboard = true;
            this.fg.BackColor = System.Drawing.SystemColors.Window;
            this.fg.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:141;Caption:\"Variable\";}\t1{Width:141;Caption:\"Value" +
                "\";}\t";
            this.fg.ExtendLastCol = true;
            this.fg.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Heavy;
            this.fg.ForeColor = System.Drawing.SystemColors.WindowText;
            this.fg.Location = new System.Drawing.Point(24, 16);
            this.fg.Name = "fg";
            this.fg.Rows.Count = 11;
            this.fg.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.fg.Size = new System.Drawing.Size(224, 88);
            this.fg.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("");
            this.fg.TabIndex = 12;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(184, 232);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(136, 40);
            this.button1.TabIndex = 13;
            this.button1.Text = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.checkedListBox1.Location = new System.Drawing.Point(24, 200);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(120, 64);
            this.checkedListBox1.TabIndex = 14;
            // 
            // cmbBooks
            // 
            this.cmbBooks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBooks.Location = new System.Drawing.Point(376, 16);
            this.cmbBooks.Name = "cmbBooks";
            this.cmbBooks.Size = new System.Drawing.Size(121, 21);
            this.cmbBooks.TabIndex = 15;
            this.cmbBooks.SelectedIndexChanged += new System.EventHandler(this.cmbBooks_SelectedIndexChanged);
            // 
            // lblBook
            // 
            this.lblBook.Location = new System.Drawing.Point(88, 168);
            this.lblBook.Name = "lblBook";
            this.lblBook.Size = new System.Drawing.Size(208, 16);
            this.lblBook.TabIndex = 16;
            this.lblBook.Text = "label1";
            // 
            // cmbCtpt
            // 
            this.cmbCtpt.Location = new System.Drawing.Point(376, 40);
            this.cmbCtpt.Name = "cmbCtpt";
            this.cmbCtpt.Size = new System.Drawing.Size(121, 21);
            this.cmbCtpt.TabIndex = 17;
            this.cmbCtpt.Text = "comboBox1";
            // 
            // cmbBranch
            // 
            this.cmbBranch.Location = new System.Drawing.Point(376, 64);
            this.cmbBranch.Name = "cmbBranch";
            this.cmbBranch.Size = new System.Drawing.Size(121, 21);
            this.cmbBranch.TabIndex = 18;
            this.cmbBranch.Text = "comboBox2";
            // 
            // cmbAsset
            // 
            this.cmbAsset.Location = new System.Drawing.Point(376, 88);
            this.cmbAsset.Name = "cmbAsset";
            this.cmbAsset.Size = new System.Drawing.Size(121, 21);
            this.cmbAsset.TabIndex = 19;
            this.cmbAsset.Text = "comboBox2";
            // 
            // frmCheck
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(512, 310);
            this.Controls.Add(this.cmbAsset);
            this.Controls.Add(this.cmbBranch);
            this.Controls.Add(this.cmbCtpt);
            this.Controls.Add(this.lblBook);
            this.Controls.Add(this.cmbBooks);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.fg);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmCheck";
            this.Text = "frmCheck";
            this.Load += new System.EventHandler(this.frmCheck_Load);
            ((System.ComponentModel.ISupportInitialize)(this.fg)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void frmCheck_Load(object sender, System.EventArgs e)
        {
            SetGrid();
        }
        private void SetGrid()
        {
            mgrd = new DraroVel.Table.CGrid(fg);
            mgrd.SetGrid( 0 , 0 , 1 , 0 );
                
            mgrd.AddColumn( "Variable" , typeof(object) , "n" );
            mgrd.AddColumn( "Value" , typeof(object) , "n" );

            mgrd.AddRow( "One" , 1 );
            mgrd.AddRow( "One" , 2 );
            mgrd.AddRow( "One" , 3 );
            mgrd.AddRow( "Sample" , 1 );
            mgrd.AddRow( "Sample" , 2 );
            mgrd.AddRow( "Sample" , 5 );
            

            // Rows 1 and 3 become level-zero nodes. The tree's symbols and lines are drawn in
            // column 0.
            fg.Rows[1].IsNode = true;
            fg.Rows[1].Node.Level = 0;
            fg.Rows[3].IsNode = true;
            fg.Rows[3].Node.Level = 0;
            fg.Tree.Column = 0;
            fg.Tree.Style = ( C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | 
                              C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.TopLines );
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Any later click is ignored once a worker thread exists.
            if(thr!=null)
                return;
            // A background thread does not keep the process alive after the form's thread ends.
            thr = new Thread(new ThreadStart(Calc));
            thr.Priority = ThreadPriority.Lowest;
            thr.IsBackground = true;
            thr.Start();
        }
        private void Calc()
        {
            // Invoke throws ObjectDisposedException or InvalidOperationException when the form is
            // gone or has no handle. Both are caught, so the thread just ends.
            try
            {
                // Every UI change goes through Invoke because this code runs off the UI thread.
                // Each delegate checks stopCalc again, since the form may have been disposed in
                // the meantime.
                this.Invoke(new MethodInvoker(delegate { if(!stopCalc) this.Cursor = Cursors.WaitCursor; }));
                // The fixed seed 321 makes every run produce the same sequence of values.
                System.Random rd = new Random(321);
                // Up to a billion steps, each making one synchronous Invoke that waits for the UI
                // thread.
                for(int i=0; i<1000000000 && !stopCalc; i++)
                {
                    string s = rd.NextDouble().ToString()+i.ToString();
                    this.Invoke(new MethodInvoker(delegate { if(!stopCalc) { button1.Text = s; button1.Refresh(); } }));
                }
                if(!stopCalc)
                    this.Invoke(new MethodInvoker(delegate { if(!stopCalc) this.Cursor = Cursors.Default; }));
            }
            catch(ObjectDisposedException)
            {
            }
            catch(InvalidOperationException)
            {
            }
        }

        private void cmbBooks_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Shows the selected book's text in the label.
            lblBook.Text = cmbBooks.SelectedItem.ToString();
        }

        private void SetFilters()
        {
        }
	}
}
