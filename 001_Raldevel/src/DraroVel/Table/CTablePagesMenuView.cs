/*
 * Builds a paging context menu for a CTableCollection with Next Page, Previous Page and a Navigate
 * submenu holding one numbered item per page. CreateContextMenu must run first, because it creates
 * the menu and the items that every other method uses. SetContextView recomputes the item text,
 * the enabled state and the page list. It runs again when the menu pops up and when the table
 * raises CurrentPageChanged, MultyPageViewChanged or PageSizeChanged. Each rebuild detaches all
 * handlers before changing items and attaches them again afterwards, and Dispose detaches them
 * from the table.
 */
using System;
using System.Windows.Forms;


namespace DraroVel.Table
{
	/// <summary>
	/// Doesn't derive from ContextMenu because of specific idinosyncranses with event handlers.
	/// All contextMenu properties are made available via the CreateContextMenu() method
	/// </summary>
	public class CTablePagesMenuView:IDisposable
	{
#region members
		/// <summary>
		/// The table whose paging state drives the menu and whose CurrentPage the click handlers
		/// change.
		/// </summary>
		private CTableCollection Table_;
		private ContextMenu cmnPageView;
		private MenuItem mnuNextPage;
		private MenuItem mnuPrevPage;
		private MenuItem mnuNavigate;
#endregion members

#region ctor
		public CTablePagesMenuView( CTableCollection table )
		{
			Table_ = table;
		}
#endregion ctor
		/// <summary>
		/// Creates a context menu to be attached to a control
		/// </summary>
		/// <returns></returns>
		public ContextMenu CreateContextMenu()
		{
			cmnPageView = new ContextMenu();										// Новый контекстный менюшный объект
		
			SetupContext();															// Устанавлиеваем контекстное меню

			return cmnPageView;
		}
#region GenerateMenuItems
		private void SetupContext()
		{
			SetContextControls();
			SetContextView();
		}

		private void SetContextControls()
		{
			// The items are added once here, and SetContextView later only edits their text, state
			// and subitems.
			mnuNextPage = cmnPageView.MenuItems.Add("Next Page");
			mnuPrevPage = cmnPageView.MenuItems.Add("Previous  Page");
			mnuNavigate = cmnPageView.MenuItems.Add("Navigate");
		}

		private void SetContextView()
		{
			// Detaching first keeps the later Subscribe from attaching each handler a second time.
			// Removing a handler that is not attached does nothing, so the first call is harmless.
			Unsubscribe();

			// CurrentPage is zero-based. With CurrentPage 2 and PagesCount 5, Next reads "Next
			// Page (4)", Previous reads "Previous Page (2)", and Navigate lists 1 to 5 with 3
			// checked.
			if(Table_.MultyPageView)
			{
				if(Table_.CurrentPage + 1 < Table_.PagesCount)
				{
					mnuNextPage.Text = "Next Page (" + (Table_.CurrentPage + 2).ToString() + ")";
					mnuNextPage.Enabled = true;
				}
				else
				{
					mnuNextPage.Text = "Next Page";
					mnuNextPage.Enabled = false;
				}

				// On the first page (CurrentPage 0) there is no previous page, so the item is
				// disabled and shows no number.
				if(Table_.CurrentPage-1 < 0)
				{
					mnuPrevPage.Text = "Previous Page";
					mnuPrevPage.Enabled = false;
				}
				else
				{
					mnuPrevPage.Text = "Previous Page (" + Table_.CurrentPage.ToString() + ")";
					mnuPrevPage.Enabled = true;
				}

				mnuNavigate.Enabled = true;
				// The old page items are dropped here, after Unsubscribe has already detached
				// their handlers.
				mnuNavigate.MenuItems.Clear();

				// With no pages, a single checked item "1" is still shown.
				if(Table_.PagesCount == 0)
				{
					MenuItem menuItem = mnuNavigate.MenuItems.Add(1.ToString());
					menuItem.Checked = true;
				}
				else
				{
					for(int i = 0; i < Table_.PagesCount; i++)
					{
						MenuItem menuItem = mnuNavigate.MenuItems.Add((i+1).ToString());
						if(i == Table_.CurrentPage)
							menuItem.Checked = true;
					}
				}
			}
			else
			{
				// Without multi-page view all three items are disabled, and the Navigate subitems
				// are left as they were.
				mnuNextPage.Enabled = false;
				mnuPrevPage.Enabled = false;
				mnuNavigate.Enabled = false;
			}

			Subscribe();
		}

#endregion GenerateMenuItems

#region EventSubscriptions

		private void Subscribe()
		{
			cmnPageView.Popup += new EventHandler(CTablePagesContextMenu_Popup);
			mnuNextPage.Click += new EventHandler(mnuNextPage_Click);
			mnuPrevPage.Click += new EventHandler(mnuPrevPage_Click);
			// Navigate items are re-created on each rebuild, so their handlers are attached here
			// on every call rather than once.
			foreach(MenuItem item in mnuNavigate.MenuItems)
				item.Click += new EventHandler(PageMenuItem_OnClick);
			Table_.CurrentPageChanged += new System.EventHandler(Table__CurrentPageChanged);
			Table_.MultyPageViewChanged += new System.EventHandler(Table__MultyPageViewChanged);
			Table_.PageSizeChanged+= new System.EventHandler(Table__PageSizeChanged);
		}

		private void Unsubscribe()
		{
			cmnPageView.Popup -= new System.EventHandler(CTablePagesContextMenu_Popup);
			mnuNextPage.Click -= new EventHandler(mnuNextPage_Click);
			mnuPrevPage.Click -= new EventHandler(mnuPrevPage_Click);
			foreach(MenuItem item in mnuNavigate.MenuItems)
				item.Click -= new EventHandler(PageMenuItem_OnClick);
			Table_.CurrentPageChanged -= new System.EventHandler(Table__CurrentPageChanged);
			Table_.MultyPageViewChanged -= new System.EventHandler(Table__MultyPageViewChanged);
			Table_.PageSizeChanged-= new System.EventHandler(Table__PageSizeChanged);
		}
#endregion EventSubscriptions

#region ContextMenu event handlers
		/// <summary>
		/// Rebuilding on every popup keeps the menu current even if no table event fired.
		/// </summary>
		private void CTablePagesContextMenu_Popup(object sender, EventArgs e)
		{
			SetContextView();
		}

		/// <summary>
		/// Go to the next page...
		/// </summary>
		private void mnuNextPage_Click(object sender, EventArgs e)
		{
			// SetContextView only enables this item when CurrentPage + 1 is below PagesCount.
			Table_.CurrentPage += 1;
			Table_.RedrawAll();
		}

		private void mnuPrevPage_Click(object sender, EventArgs e)
		{
			Table_.CurrentPage -= 1;
			Table_.RedrawAll();
		}

		private void PageMenuItem_OnClick(object sender, EventArgs e)
		{
			// The item text is the one-based page number, so item "3" sets CurrentPage to 2.
			Table_.CurrentPage = Convert.ToInt32(((MenuItem) sender).Text) - 1;
			Table_.RedrawAll();
		}
#endregion ContextMenu event handlers

#region PageEvents

		/// <summary>
		/// Re-populate the context menu... mainly for indicating which page is next
		/// </summary>
		private void Table__CurrentPageChanged(object sender, System.EventArgs e)
		{
			SetContextView();
		}

		private void Table__MultyPageViewChanged(object sender, System.EventArgs e)
		{
			SetContextView();
		}

		private void Table__PageSizeChanged(object sender, System.EventArgs e)
		{
			SetContextView();
		}
#endregion PageEvents

		#region IDisposable Members

		public void Dispose()
		{
			// Unsubscribe dereferences the menu and items, so it is skipped when CreateContextMenu
			// was never called.
			if( cmnPageView != null ) Unsubscribe();
		}

		#endregion
	}
}
