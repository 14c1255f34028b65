using DevExpress.XtraBars;
using DraroVel;
using System.Drawing;

namespace Menus{
	/// <summary>
	/// Base for menu items: holds only the caption, icon and description shared by every menu kind.
	/// </summary>
	public abstract class CMenuItem
	{
		#region private members
		private string Text_;
		private Icon Icon_;
		private string Description_;
		#endregion
		#region ctors
		public CMenuItem()
		{
		}
		#endregion
		#region public properties
		public string Text
		{
			get
			{
				return Text_;
			}
			set
			{
				Text_ = value;
			}
		}
		public Icon Icon
		{
			get
			{
				return Icon_;
			}
			set
			{
				Icon_ = value;
			}
		}
		public string Description
		{
			get
			{
				return Description_;
			}
			set
			{
				Description_ = value;
			}
		}
		#endregion
	}
}
