/*
 * Hosts a CCollectionView in a form with a grid and a Collection menu. Setting CollectionView
 * hands the form's controls and grid to CTableFactory along with the view table's grid, then wires
 * the New item and sets the item states. Opening the Collection menu sets those states again. Menu
 * commands forward to the view, Refresh goes through CFormHelper, and the Text setter copies the
 * window title onto the menu caption. The constructor runs InitializeComponent before assigning
 * the view, because the setter uses fg, Controls and the menu items.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using Menus;

namespace DraroVel.Table
{
	/// <summary>
	/// Окно для просмотра коллекции объектов
	/// </summary>
	public class frmCollectionView : System.Windows.Forms.Form
	{
		#region Designer members
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.MenuItem mnuRemove;
		private System.Windows.Forms.MenuItem mnuRemoveAll;
		private System.Windows.Forms.MenuItem mnuProperties;
		private System.Windows.Forms.MenuItem mnuRefresh;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem mnuClose;
		public C1.Win.C1FlexGrid.C1FlexGrid fg;
		private System.Windows.Forms.MenuItem mnuCollection;
		public System.Windows.Forms.MenuItem mnuColumns;
		
		#endregion

		/// <summary>
		/// Отображение коллекции
		/// </summary>
		private CCollectionView CollectionView_;
		/// <summary>
		/// Помощь для вызова команд в отдельных потоках
		/// </summary>
		private CFormHelper Helper_;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Инициализирует новый экземпляр класса с использованием коллекции
		/// </summary>
		/// <param name="view"></param>
	
		public frmCollectionView(CCollectionView view)
		{
			InitializeComponent();
			CollectionView = view;
		}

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

		#region Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.fg = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.mnuCollection = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuRemove = new System.Windows.Forms.MenuItem();
			this.mnuRemoveAll = new System.Windows.Forms.MenuItem();
			this.mnuProperties = new System.Windows.Forms.MenuItem();
			this.mnuRefresh = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mnuColumns = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mnuClose = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.fg)).BeginInit();
			this.SuspendLayout();
			// 
			// fg
			// 
			this.fg.ColumnInfo = "10,1,0,0,0,85,Columns:";
			this.fg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fg.Location = new System.Drawing.Point(0, 0);
			this.fg.Name = "fg";
			this.fg.Rows.DefaultSize = 17;
			this.fg.Size = new System.Drawing.Size(376, 337);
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
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuCollection});
			// 
			// mnuCollection
			// 
			this.mnuCollection.Index = 0;
			this.mnuCollection.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuNew,
																						  this.mnuRemove,
																						  this.mnuRemoveAll,
																						  this.mnuProperties,
																						  this.mnuRefresh,
																						  this.menuItem9,
																						  this.mnuColumns,
																						  this.menuItem11,
																						  this.mnuClose});
			this.mnuCollection.Text = "Collection";
			this.mnuCollection.Popup += new System.EventHandler(this.mnuCollection_Popup);
			// 
			// mnuNew
			// 
			this.mnuNew.Index = 0;
			this.mnuNew.Text = "New";
			// 
			// mnuRemove
			// 
			this.mnuRemove.Index = 1;
			this.mnuRemove.Text = "Remove";
			this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);
			// 
			// mnuRemoveAll
			// 
			this.mnuRemoveAll.Index = 2;
			this.mnuRemoveAll.Text = "Remove All";
			this.mnuRemoveAll.Click += new System.EventHandler(this.mnuRemoveAll_Click);
			// 
			// mnuProperties
			// 
			this.mnuProperties.Index = 3;
			this.mnuProperties.Text = "Properties...";
			this.mnuProperties.Click += new System.EventHandler(this.mnuProperties_Click);
			// 
			// mnuRefresh
			// 
			this.mnuRefresh.Index = 4;
			this.mnuRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.mnuRefresh.Text = "Refresh";
			this.mnuRefresh.Click += new System.EventHandler(this.mnuRefresh_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 5;
			this.menuItem9.Text = "-";
			// 
			// mnuColumns
			// 
			this.mnuColumns.Index = 6;
			this.mnuColumns.Text = "Customize Columns...";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 7;
			this.menuItem11.Text = "-";
			// 
			// mnuClose
			// 
			this.mnuClose.Index = 8;
			this.mnuClose.Text = "Close";
			this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
			// 
			// frmCollectionView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(376, 337);
			this.Controls.Add(this.fg);
			this.Menu = this.mainMenu;
			this.Name = "frmCollectionView";
			this.Text = "Collection";
			((System.ComponentModel.ISupportInitialize)(this.fg)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Помощь для вызова команд в отдельных потоках
		/// </summary>
		private CFormHelper Helper
		{
			get
			{
				// Created on first use, with this form as its argument.
				if( Helper_ == null ) Helper_ = new CFormHelper( this );
				return Helper_;
			}
		}
				
		/// <summary>
		/// Устанавливает меню
		/// </summary>
		private void SetupMenu()
		{
			System.EventHandler click = new System.EventHandler( mnuNew_Click );
			// mnuNew and its click handler are handed to the view, which decides how the item is
			// set up. The third argument is null.
			CollectionView.SetMenuItemNew( this.mnuNew, click, null );
		}

		/// <summary>
		/// Устанавливает представление меню
		/// </summary>
		private void SetViewMenu()
		{
			CollectionView.SetViewMenuItems( this.mnuNew, this.mnuRemove, this.mnuRemoveAll, this.mnuProperties );
		}

		public CCollectionView CollectionView
		{
			get
			{
				// A missing view is created through the setter, so a default view also gets its
				// grid attached and its menu set up.
				if( CollectionView_ == null ) CollectionView = new CCollectionView();
				return CollectionView_;
			}
			set
			{
				CollectionView_ = value;
				// fg is reassigned to whatever AttachFlexGrid returns, and later code uses that
				// field.
				fg = CTableFactory.Instance.AttachFlexGrid( Controls, fg, CollectionView.Table.Fg );
				SetupMenu();
				SetViewMenu();
			}
		}

		public IList List
		{
			get
			{
				return CollectionView.List;
			}
			set
			{
				// The list is stored only on the view, and the form keeps no copy.
				CollectionView.List = value;
			}
		}

		#region Menu Event handlers 
		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			
			// The clicked item's text picks the action. The item titled "New" calls New() with no
			// argument, and any other text is passed to New as the type string.
			string type = CMenuManager.Instance.GetMenuItemText( sender, e );
			
			if( type == "New" ) CollectionView.New();
			else
				CollectionView.New( type );

		}

		private void mnuRemove_Click(object sender, System.EventArgs e)
		{
			CollectionView.RemoveSelected();
		}

		private void mnuRemoveAll_Click(object sender, System.EventArgs e)
		{
			CollectionView.RemoveAll();
		}

		private void mnuProperties_Click(object sender, System.EventArgs e)
		{
			CollectionView.Properties();
		}

		private void mnuRefresh_Click(object sender, System.EventArgs e)
		{
			// SetView is wrapped in a ThreadStart and run through Helper rather than called
			// directly.
			Helper.ExecuteMethod( new ThreadStart(CollectionView.SetView ) );
		}

		
		private void mnuClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Устанавливает представление меню перед отображением
		/// </summary>
		private void mnuCollection_Popup(object sender, System.EventArgs e)
		{
			// Item states are recomputed on every opening, not only when the view is assigned.
			SetViewMenu();
		}
  #endregion Menu Event handlers 

		public override string  Text
		{
			set
			{
				base.Text = value;
				// The menu caption follows the window title, while reads come from the base form.
				mnuCollection.Text = value;
			}
			get
			{
				return base.Text;
			}
				
		}
   		
	}
}
