using System;
using WebCab.Libraries.SettingsCommon.Common.Utils.SettingsNonPublic;
using BaseClasses;
using Settings;
using DbCollection;

namespace Raldevel
{
	public abstract class CSettingsSimple : ISettings, ICloneable, IReadable
	{
		#region Constructors
		/// <summary>
		/// Stored values are loaded and then applied in the base constructor, before any field
		/// initializers or constructor code of a derived class have run.
		/// </summary>
		public CSettingsSimple()
		{
			LoadSettings();
			ApplySettings();
		}
		#endregion
		#region Other methods
		public virtual void ApplySettings()
		{
		}
		public virtual void ResetSettings()
		{
		}
		public virtual void SaveSettings()
		{
			//v3.1.1
			App.Db.DataDictionary.SaveObject(this);
		}
		public virtual void LoadSettings()
		{
			//v3.1.1
			App.Db.DataDictionary.LoadObject(this);
		}

		/// <summary>
		/// Shallow copy: reference-type members are shared with the clone.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
		#endregion
        #region IReadable Members
        /// <summary>
        /// Copies the persisted properties from obj into this instance.
        /// </summary>
        public virtual void Read(object obj)
		{
			CDataDictionaryXpo.Instance.ReadPropertiesToSave(this, obj);
		}
		#endregion
	}
}
