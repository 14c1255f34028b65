/*
 * Defines an index asset stored in its parent's table through XPO. It reports its asset type as
 * Index and drops DaysToSpot from the listed properties. It recognises the RTS index by comparing
 * its name with a configured name.
 */
using System;
using DevExpress.Xpo;

namespace DbObjects
{
	[DefaultMembersPersistence(DefaultMembersPersistence.OnlyFields), MapInheritance(MapInheritanceType.ParentTable), Serializable]
	public class CIndex:CAsset
	{	
		#region Construction and destruction

		/// <summary>
		/// The parameterless form uses the default session, which leads to the name "Index".
		/// </summary>
		public CIndex():this(DbCollection.CXpoObject.DefaultSession){}
		public CIndex(string name):base(name){}
		public CIndex(Session session):base("Index", session){}

		#endregion
		#region Behavior

		public override DbObjects.enmAssetTypes Type
		{
			get
			{
				return DbObjects.enmAssetTypes.Index;
			}
		}

		public bool IsRts
		{
			get
			{
				return Name == Raldevel.CHardcodeSettings.Instance.RtsIndexName;
			}
		}

		public static CIndex RtsIndex
		{
			get
			{
				CIndex indexRts = null;

				// Linear scan of the application's index assets; the first one whose name matches
				// the configured name is returned, or null if none matches.
				foreach(CIndex index in Raldevel.App.Db.Assets.Indexes)
				{
					if(index.IsRts)
					{
						indexRts = index;
						break;
					}
				}

				return indexRts;
			}
		}

		#endregion
		#region Settings

		public override Settings.CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				Settings.CPropertyInfoCollection propertiesInfo = base.PropertiesInfo;
				
				// DaysToSpot is taken out so it is not listed for indexes.
				propertiesInfo.Remove("DaysToSpot");
				
				return propertiesInfo;
			}
		}

		#endregion
	}
}
