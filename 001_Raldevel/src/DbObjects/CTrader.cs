/*
 * CTrader is a persistent trader record mapped to the "Traders" table, where only the two name
 * columns are stored. It also supplies the column lists, display captions and property info that
 * the Settings interface asks for. Traders sort and display by full name.
 */
using System;
using DevExpress.Xpo;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Settings;

namespace DbObjects
{
  /// <summary>
  /// With OnlyDeclaredAsPersistent, only members marked Persistent are stored, so just FirstName
  /// and LastName reach the table. Id is read from the inherited ObjectId.
  /// </summary>
  [Serializable]
  [Persistent("Traders")]
  [DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
	public class CTrader : DbCollection.CXpoObject, IComparable, 	Settings.IPropertiesInfo
	{
		private string FirstName_ = "";
    private string LastName_ = "";

		public CTrader()
		{
		}

    public CTrader(Session session) : base(session)
    {
    }

    public int Id
    {
      get
      {
        return this.ObjectId;
      }
    }

		[Size(50)]
		[Persistent("FirstName")]
		public string FirstName
		{
      get
      {
        return FirstName_;
      }
      
      set
      {
        FirstName_ = value;
      }
    }

    [Persistent("LastName")]
		[Size(50)]
		public string LastName
		{
      get
      {
        return LastName_;
      }
      
      set
      {
        LastName_ = value;
      }
    }

    public string[] PropertiesToShow
    {
      get
      {
        return new string[] {"Id", "FirstName", "LastName"};
      }
    }

    public string[] PropertiesToEdit
    {
      get
      {
        return null;
      }
    }

    public string GetPropertyNameDisplay(string propertyName)
    {
      if (propertyName == "Id")			return "ID"; 
      else if (propertyName == "FirstName")	return "First Name"; 
      else if (propertyName == "LastName")	return "Last Name"; 
      else return propertyName;
    }

    public override string ToString()
    {
      // Names are joined by one space even when one is empty, so "Ann" with an empty last name
      // gives "Ann ".
      string s = FirstName + " " + LastName;
      return s;
    }

    public int CompareTo(object obj)
    {
      // Ordering is a string comparison of the two full names; obj must not be null because its
      // ToString is called. CTraders.Collection sorts with this.
      return ToString().CompareTo(obj.ToString());
    }

    public CPropertyInfoCollection PropertiesInfo
    {
      get
      {
        // A new collection is built on every read. Its three entries match PropertiesToShow and
        // the captions in GetPropertyNameDisplay.
        CPropertyInfoCollection pic = new CPropertyInfoCollection(this.GetType());
        pic.Add("Id", "ID", "", "", typeof(object), true);
        pic.Add("FirstName", "First Name", "", "", typeof(object), true);
        pic.Add("LastName", "Last Name", "", "", typeof(object), true);
        return pic;
      }
    }
	}
}
