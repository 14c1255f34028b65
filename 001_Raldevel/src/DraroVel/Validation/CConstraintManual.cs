/*
 * A constraint that always passes and only carries a fixed description and the property names it
 * was given, returning that description whatever property info is passed.
 */
using System.Collections;

namespace DraroVel.Validation
{
	public class CConstraintManual : CConstraint
	{
		private ArrayList PropertiesNames_;
		private string Description_;

		public CConstraintManual(string description, params object[] propertiesNames)
		{
			Description_ = description;
			PropertiesNames_ = new ArrayList(propertiesNames);
		}

		public override bool IsValid(object obj)
		{return true;}

		public override ICollection PropertiesNames{ get{return PropertiesNames_;} }

		public override string GetDescription(Settings.CPropertyInfoCollection propertiesInfo)
		{
			return Description_;
		}
		
	}
}
