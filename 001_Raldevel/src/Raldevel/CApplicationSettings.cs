/*
 * Groups the individual settings objects and drives them as one. The save list is the view list
 * (defaults, calculation, view, misc) plus audit and format, and LoadSettings, ApplySettings,
 * ResetSettings and SaveSettings each walk the save list in that order. Lookups by name compare
 * each object's ToString text, while copying between two instances matches objects by runtime
 * type.
 */
using System;
using System.Collections.Generic;
using BaseClasses;

namespace Raldevel
{
	/// <summary>
	/// This class contains all the application settings for PLaNETa (like calculation settings, view settings, etc.)
	/// </summary>
	[Serializable()]
	public class CApplicationSettings : ICloneable, IReadable
	{
		#region	Fields

		CCalculationSettings CalculationSettings_;
		CViewSettings ViewSettings_;
		CAuditSettings AuditSettings_;
		CMiscSettings MiscSettings_;
		CFormatSettings FormatSettings_;
		List<ISettings> SettingsObjectsToView_;
		List<ISettings> SettingsObjectsToSave_;

		#endregion

		#region Constructor(s)

		/// <summary>
		/// Reading SettingsObjectsToSave here builds both lists, so every object is loaded and then
		/// applied before the constructor returns.
		/// </summary>
		public CApplicationSettings()
		{
			LoadSettings();
			ApplySettings();
		}
		#endregion

		#region Properties

		public CCalculationSettings CalculationSettings
		{
			get
			{
				if (CalculationSettings_ == null) CalculationSettings_ = new CCalculationSettings();
				return CalculationSettings_;
			}
		}

		public CViewSettings ViewSettings
		{
			get
			{
				if (ViewSettings_ == null) ViewSettings_ = new CViewSettings();
				return ViewSettings_;
			}
		}

		public CAuditSettings AuditSettings
		{
			get
			{
				if (AuditSettings_ == null) AuditSettings_ = new CAuditSettings();
				return AuditSettings_;
			}
		}

		public CMiscSettings MiscSettings
		{
			get
			{
				if (MiscSettings_ == null) MiscSettings_ = new CMiscSettings();
				return MiscSettings_;
			}
		}

		public CFormatSettings FormatSettings
		{
			get
			{
				if (FormatSettings_ == null) FormatSettings_ = new CFormatSettings();
				return FormatSettings_;
			}
		}

		/// <summary>
		/// Built on first use, in the order defaults, calculation, view, misc.
		/// </summary>
		public List<ISettings> SettingsObjectsToView
		{
			get
			{
				if (SettingsObjectsToView_ == null)
				{
					SettingsObjectsToView_ = new List<ISettings>();
					SettingsObjectsToView_.Add(CDefaultValues.Instance);
					SettingsObjectsToView_.Add(CalculationSettings);
					SettingsObjectsToView_.Add(ViewSettings);
					SettingsObjectsToView_.Add(MiscSettings);
				}
				return SettingsObjectsToView_;
			}
		}

		public List<ISettings> SettingsObjectsToSave
		{
			get
			{
				if (SettingsObjectsToSave_ == null)
				{
					// Starts as a copy of the view list, so every shown object is also saved;
					// audit and format are saved but not shown.
					SettingsObjectsToSave_ = new List<ISettings>(SettingsObjectsToView);
					SettingsObjectsToSave_.Add(AuditSettings);
					SettingsObjectsToSave_.Add(FormatSettings);
				}
				return SettingsObjectsToSave_;
			}
		}

		/// <summary>
		/// Returns a new list on each call: view objects first, then any save-only objects not
		/// already present, so each object appears once.
		/// </summary>
		public List<ISettings> AllSettingsObjects
		{
			get
			{
				List<ISettings> ret = new List<ISettings>(SettingsObjectsToView);
				foreach (ISettings s in SettingsObjectsToSave)
					if (!ret.Contains(s))
						ret.Add(s);
				return ret;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Duplicates are skipped, so adding an object twice leaves one entry in each list.
		/// </summary>
		public void AddSettingsObject(ISettings obj)
		{
			if (!SettingsObjectsToView.Contains(obj))
				SettingsObjectsToView.Add(obj);
			if (!SettingsObjectsToSave.Contains(obj))
				SettingsObjectsToSave.Add(obj);
		}

		public void RemoveSettingsObject(ISettings obj)
		{
			SettingsObjectsToView.Remove(obj);
			SettingsObjectsToSave.Remove(obj);
		}
		
		/// <summary>
		/// Takes the first object whose ToString matches, such as "Calculation Settings", and
		/// returns null when none matches.
		/// </summary>
		public object GetSettingsValue(string settingsName, string propertyName)
		{
			object ret = null;
			ISettings s = null;
			foreach (ISettings _s in AllSettingsObjects)
				if (_s.ToString() == settingsName)
				{
					s = _s;
					break;
				}
			if (s != null)
				ret = Functions.GetPropertyValue(propertyName, s);
			return ret;
		}

		/// <summary>
		/// An unknown settingsName is ignored without error.
		/// </summary>
		public void SetSettingsValue(string settingsName, string propertyName, object value)
		{
			ISettings s = null;
			foreach (ISettings _s in AllSettingsObjects)
				if (_s.ToString() == settingsName)
				{
					s = _s;
					break;
				}
			if (s != null)
				Functions.SetPropertyValue(propertyName, s, value);
		}

		public void ApplySettings()
		{
			foreach (ISettings s in SettingsObjectsToSave)
				s.ApplySettings();
		}
		
		public void ResetSettings()
		{
			foreach (ISettings s in SettingsObjectsToSave)
				s.ResetSettings();
		}

		public void SaveSettings()
		{
			foreach (ISettings s in SettingsObjectsToSave)
				s.SaveSettings();
		}

		public void LoadSettings()
		{
			foreach (ISettings s in SettingsObjectsToSave)
				s.LoadSettings();
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// The new instance first loads and applies stored settings, then Read overwrites it with
		/// this instance's values.
		/// </summary>
		public object Clone()
		{
			CApplicationSettings ret = new CApplicationSettings();
			ret.Read(this);
			return ret;
		}

		#endregion
	
		#region IReadable Members

		/// <summary>
		/// Throws InvalidCastException when obj is not a CApplicationSettings. Objects present on
		/// both sides are updated in place through Read. Objects found only in the source are
		/// cloned and added to whichever lists held them there.
		/// </summary>
		public void Read(object obj)
		{
			CApplicationSettings g = (CApplicationSettings)obj;

			ISettings s2;
			foreach (ISettings s in g.AllSettingsObjects)
			{
				s2 = null;
				foreach (ISettings _s in AllSettingsObjects)
					if (_s.GetType() == s.GetType())
					{
						s2 = _s;
						break;
					}
				if (s2 != null)
					s2.Read(s);
				else
				{
					s2 = (ISettings)s.Clone();
					if (g.SettingsObjectsToView.Contains(s)) SettingsObjectsToView.Add(s2);
					if (g.SettingsObjectsToSave.Contains(s)) SettingsObjectsToSave.Add(s2);
				}
			}
		}
		#endregion
	}
}
