/*
 * Defines a portfolio with a name and a description, stored through XPO in the Portfolios table.
 * Only members marked Persistent are stored, so Id comes from the base object's ObjectId. Sorting
 * and display use the name, and the property lists tell generic views which members to show and
 * how to label them.
 */
using System;

using BaseClasses;
using DbCollection;

using DevExpress.Xpo;
using Settings;

namespace DbObjects
{
  [Persistent("Portfolios")]
  [DefaultMembersPersistence(DefaultMembersPersistence.OnlyDeclaredAsPersistent)]
  public class CPortfolio : CXpoObject, IComparable, BaseClasses.IPropertiesInfo, Settings.IPropertiesInfo
  {
    string Name_         = "";
    string Description_  = "";

    public CPortfolio()
    {
    }

    public CPortfolio(Session session) : base(session)
    {
    }

    public int Id
    {
      get { return ObjectId; }
    }

    [Persistent("Name")]
    [Size(50)]
    public string Name
    {
      get { return Name_; }
      set { Name_ = value; }
    }

    [Persistent("Description")]
    [Size(50)]
    public string Description
    {
      get { return Description_; }
      set { Description_ = value; }
    }

    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Compares this name with obj.ToString() using the culture-sensitive string comparison, so obj
    /// may be any object.
    /// </summary>
    public int CompareTo(object obj)
    {
      return ToString().CompareTo(obj.ToString());
    }

    public string[] PropertiesToShow
    {
      get
      {
        return new string[] { "Id", "Name", "Description" };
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
      if (propertyName == "Id")
        return "ID";

      return propertyName;
    }
    /// <summary>
    /// Built anew on each read, it lists the same three properties as PropertiesToShow, with Id
    /// labelled "ID".
    /// </summary>
    public CPropertyInfoCollection PropertiesInfo
    {
      get
      {
        CPropertyInfoCollection propertiesInfo = new CPropertyInfoCollection(this.GetType());

        propertiesInfo.Add("Id",            "ID",               "", "", typeof(object), true);
        propertiesInfo.Add("Name",          "Name",             "", "", typeof(object), true);
        propertiesInfo.Add("Description",   "Description",      "", "", typeof(object), true); ;

        return propertiesInfo;
      }
    }
  }
}
