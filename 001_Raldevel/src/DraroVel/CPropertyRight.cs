/*
 * Plain holder that pairs a property name with an edit-permission flag and a description text. The
 * constructor sets all three through the public setters, each of which stays settable afterwards.
 * No value is checked.
 */
namespace DraroVel
{
	public class CPropertyRight
	{
		private string PropertyName_;
		public string PropertyName
		{
			get
			{
				return PropertyName_;
			}
			set
			{
				PropertyName_ = value;
			}
		}
		private bool AllowEditing_;
		public bool AllowEditing
		{
			get
			{
				return AllowEditing_;
			}
			set
			{
				AllowEditing_ = value;
			}
		}

		private string Description_;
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

		public CPropertyRight(string propertyName, bool allowEditing, string description)
		{
			PropertyName = propertyName;
			AllowEditing = allowEditing;
			Description = description;
		}
	}
}
