using System;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using C1.Win.C1FlexGrid;
using DevExpress.XtraNavBar;

namespace DraroVel.Table
{
	/// <summary>
	/// Форма просмотра таблицы
	/// </summary>
	public class frmTable : System.Windows.Forms.Form
	{
		#region Designer members
		private DevExpress.XtraEditors.SimpleButton btnClose;
		public C1.Win.C1FlexGrid.C1FlexGrid fg;
		private System.ComponentModel.Container components = null;
		private MainMenu MainMenu;
		private MenuItem menuItem1;
		public MenuItem mnuColumns;
		private MenuItem mnuClose;
		private MenuItem menuItem4;
		private DevExpress.XtraEditors.SimpleButton btnColumns;
		#endregion

		/// <summary>
		/// Коллекция таблиц, определяющие шаблон таблицы для отображения
		/// </summary>
		private CTableCollection Table_;

		/// <summary>
		/// Used only by the public constructors, which all supply a table collection.
		/// </summary>
		private frmTable()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Конструктор по колекции таблиц, определяющих шаблон для отображения
		/// Эта коллекция указывает направление таблиц, которые будут показываться
		/// </summary>
		/// <param name="tableCollection">Коллекция таблиц - шаблон для отображения</param>
		public frmTable(CTableCollection tableCollection):this()
		{
			// A grid the collection already owns replaces the designer grid. Otherwise the
			// collection takes the designer grid. Either way Fg is set before RedrawAll.
			if( tableCollection.Fg != null ) AttachFlexGrid( tableCollection.Fg );
			else
				tableCollection.Fg = fg;
			Table_ = tableCollection;
			Table.RedrawAll();
		}
		
		/// <summary>
		/// Конструктор для отображения одного класса
		/// </summary>
		/// <param name="tableMap">Шаблон таблицы</param>
		/// <param name="collection">Коллекция таблиц</param>
		/// <param name="dock">true - заполнить грид на всю площадь формы</param>
		
		public frmTable( CTableMap tableMap, ICollection collection, bool dock ):this()
		{
			// The designer grid becomes the table's grid.
			Table_ = new CTableCollection( fg, tableMap ); 
			Setup( collection, dock );
		}

		
		/// <summary>
		/// Конструктор по типу дерева - потомка
		/// </summary>
		/// <param name="tableType">Тип дерева - потомка</param>
		/// <param name="collection">Коллекция таблиц</param>
		/// <param name="dock">true - заполнить грид на всю площадь формы</param>
		public frmTable( Type tableType, ICollection collection, bool dock ):this()
		{
			// tableType must derive from CTableCollection and have a public constructor taking a
			// single C1FlexGrid. Otherwise info is null or the cast fails.
			ConstructorInfo info = 	tableType.GetConstructor( new Type[]{ typeof( C1.Win.C1FlexGrid.C1FlexGrid ) }  )  ;
			Table_ = ( CTableCollection )info.Invoke( new object[]{fg});
			Setup( collection, dock );
		}

		/// <summary>
		/// Прикрепляет к форме переданный флекс грид
		/// </summary>
		/// <param name="flexGrid">Флекс грид</param>
		private void AttachFlexGrid( C1.Win.C1FlexGrid.C1FlexGrid flexGrid )
		{
			// The factory receives the designer grid while fg still points at it. fg is switched
			// to the passed grid only afterwards.
			CTableFactory.Instance.AttachFlexGrid( this, fg, flexGrid );
			fg = flexGrid;
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing) 
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.fg = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.MainMenu = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuColumns = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuClose = new System.Windows.Forms.MenuItem();
			this.btnColumns = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.fg)).BeginInit();
			this.SuspendLayout();
			// 
			// fg
			// 
			this.fg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.fg.ColumnInfo = "10,1,0,0,0,85,Columns:";
			this.fg.Location = new System.Drawing.Point(8, 8);
			this.fg.Name = "fg";
			this.fg.Rows.DefaultSize = 17;
			this.fg.Size = new System.Drawing.Size(428, 316);
			this.fg.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Microsoft Sans Serif, 8.25pt;}\tFixed{BackColor:Control;ForeColor:Contro" +
				"lText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:" +
				"HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackC" +
				"olor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both" +
				";}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDark" +
				"Dark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSu" +
				"btotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlD" +
				"arkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\t" +
				"Subtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.fg.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(356, 332);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "OK";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// MainMenu
			// 
			this.MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuColumns,
																					  this.menuItem4,
																					  this.mnuClose});
			this.menuItem1.Text = "Table";
			this.menuItem1.Visible = false;
			// 
			// mnuColumns
			// 
			this.mnuColumns.Index = 0;
			this.mnuColumns.Text = "Columns...";
			this.mnuColumns.Click += new System.EventHandler(this.mnuColumns_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// mnuClose
			// 
			this.mnuClose.Index = 2;
			this.mnuClose.Text = "Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// btnColumns
			// 
			this.btnColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnColumns.Location = new System.Drawing.Point(16, 332);
			this.btnColumns.Name = "btnColumns";
			this.btnColumns.TabIndex = 2;
			this.btnColumns.Text = "Columns";
			this.btnColumns.Visible = false;
			this.btnColumns.Click += new System.EventHandler(this.btnColumns_Click);
			// 
			// frmTable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(440, 361);
			this.Controls.Add(this.btnColumns);
			this.Controls.Add(this.fg);
			this.Controls.Add(this.btnClose);
			this.Menu = this.MainMenu;
			this.Name = "frmTable";
			this.Text = "Table";
			((System.ComponentModel.ISupportInitialize)(this.fg)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Заполняет строки таблицы
		/// </summary>
		/// <param name="collection">Коллекция</param>
		/// <param name="dock">true - развернуть просмотр на всю площадь формы</param>
		private void Setup( ICollection collection, bool dock  )
		{
			// The collection is assigned before the redraw so the rows come from it. Docking then
			// fills the form and takes precedence over the designer anchors.
			Table_.Collection = collection;
			Table.RedrawAll(); 
			if( dock ) fg.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Настройки таблицы  (шаблон)
		/// </summary>
		public CTableCollection Table
		{
			get
			{
				return Table_;
			}
		}

		/// <summary>
		/// Закрывает окно
		/// </summary>
		private void mnuClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Открывает окно выбора колонок
		/// </summary>
		private void mnuColumns_Click(object sender, System.EventArgs e)
		{
			SetColumns();
		}

		/// <summary>
		/// Открывает окно выбора колонок
		/// </summary>
		private void btnColumns_Click(object sender, System.EventArgs e)
		{
			SetColumns();
		}

		/// <summary>
		/// Для открытия окна выбора колонок
		/// </summary>
		private void SetColumns() 
		{
			Form form = new Form();
			form.Text = "Columns";
			form.ClientSize = new System.Drawing.Size( 240, 300 );
			CheckedListBox list = new CheckedListBox();
			list.CheckOnClick = true;
			list.SetBounds( 8, 8, 224, 252 );
			for( int i = fg.Cols.Fixed; i < fg.Cols.Count; i++ )
				list.Items.Add( fg.Cols[i].Caption, fg.Cols[i].Visible );
			DevExpress.XtraEditors.SimpleButton ok = new DevExpress.XtraEditors.SimpleButton();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 76, 268, 75, 23 );
			DevExpress.XtraEditors.SimpleButton cancel = new DevExpress.XtraEditors.SimpleButton();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds( 157, 268, 75, 23 );
			form.Controls.AddRange( new Control[]{ list, ok, cancel } );
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			if( CGui.ShowDialog( this, form ) == DialogResult.OK )
				for( int i = fg.Cols.Fixed; i < fg.Cols.Count; i++ )
					fg.Cols[i].Visible = list.GetItemChecked( i - fg.Cols.Fixed );
			form.Dispose();
		}

		/// <summary>
		/// Закрывает окно
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
