/*
 * Models a named futures exchange with a description, persisting only those two fields. It also
 * locates the exchange whose name matches the hardcoded Forts name among the cached exchanges,
 * falling back to a default.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DbCollection;
using Settings;
using Raldevel;
using System.Windows.Forms;



namespace DbObjects
{
	#region Description
	//[NEW - 10/05/2007]
	/// <summary>
	/// Class for FortExchange XPO object.
	/// </summary>
	#endregion

	[Persistent("FuturesExchanges")]
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CFuturesExchange : CXpoObject, IComparable, IPropertiesInfo, IFormTitleText
	{
		#region Fields

		[Persistent("Name"), Size(50)]
		string Name_ = "";

		[Persistent("Description"), Size(50)]
		string Description_ = "";

		#endregion

		public CFuturesExchange() : base() {}
		public CFuturesExchange(Session session) : base(session) {}

		#region Properties

		/// <summary>
		/// Name of FuturesExchange.
		/// </summary>
		public string Name { get { return Name_; } set { Name_ = value; } }

		public string Description {	get { return Description_; } set { Description_ = value; } }

		/// <summary>
		/// Exact, case-sensitive string match against the name kept in the hardcoded settings.
		/// </summary>
		public bool IsForts { get { return Name == CHardcodeSettings.Instance.FortsFuturesExchangeName; } }

		/// <summary>
		/// Scans the cached exchanges and returns the first whose name matches; if none matches,
		/// the configured default exchange is returned instead.
		/// </summary>
		public static CFuturesExchange FortsFuturesExchange
		{
			get 
			{
				CFuturesExchange futuresExchange = null;
				
				foreach (CFuturesExchange fe in App.Db.FuturesExchangesCache.Values)
					if (fe.IsForts) 
					{
						futuresExchange = fe;
						break;
					}
				
				if ((object)futuresExchange == null) futuresExchange = CDefaultValues.Instance.DefaultFuturesExchange;
				return futuresExchange;
			}
		}

		#endregion

		#region System.Object Implementation

		public override string ToString() { return Name; }		
		/// <summary>
		/// Compares the text of both objects, so any object can be compared through its ToString,
		/// and a null obj throws NullReferenceException.
		/// </summary>
		public int CompareTo(object obj) { return ToString().CompareTo(obj.ToString()); }

		#endregion

		#region IPropertiesInfo Members
        
		public CPropertyInfoCollection PropertiesInfo
		{
			get 
			{
				CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection(this.GetType());
				// Lists the inherited ObjectId directly, shown with the label ID.
				propertiesInfo.Add("ObjectId", "ID", "", "", typeof(int), false);
				propertiesInfo.Add("Name", "Name", "", "", typeof(string), true);
				propertiesInfo.Add("Description", "Description", "", "", typeof(string), true);
				
				return propertiesInfo;
			}
		}

		#endregion

		#region IFormTitleText Members

		public string FormTitleText { get { return "Future Exchange"; } }

		#endregion
	}

}
