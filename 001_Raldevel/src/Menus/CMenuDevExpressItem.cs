using System;
using DevExpress.XtraBars;
using System.Windows.Forms;

namespace Menus
{
	/// <summary>
	/// Mirrors one Windows Forms MenuItem without children as a DevExpress BarButtonItem: the
	/// caption, check mark and state are copied, and a click on the bar button clicks the source
	/// item, so its own Click handlers run.
	/// </summary>
	public class CMenuDevExpressItem : CMenuItem
	{
		#region private members
		private MenuItem MenuItem_;
		private BarButtonItem BarButton_;
		#endregion private members

		#region ctors
		public CMenuDevExpressItem(MenuItem item)
		{
			Text = item.Text;
			Icon = null;
			MenuItem_ = item;

			BarButton_ = new BarButtonItem();
			BarButton_.Caption = item.Text;
			BarButton_.Checked = item.Checked;
			BarButton_.Enabled = item.Enabled;
			BarButton_.Visibility = item.Visible ? BarItemVisibility.Always : BarItemVisibility.Never;
			BarButton_.ItemClick += new ItemClickEventHandler(BarButton_ItemClick);
		}
		#endregion ctors

		#region public properties
		public MenuItem Item
		{
			get
			{
				return MenuItem_;
			}
		}
		public BarButtonItem BarButton
		{
			get
			{
				return BarButton_;
			}
		}
		#endregion public properties

		#region events
		private void BarButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			MenuItem_.PerformClick();
		}
		#endregion events
	}
}
