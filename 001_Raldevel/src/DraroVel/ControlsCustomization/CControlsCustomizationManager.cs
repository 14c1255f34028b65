/*
 * Keeps one shared instance that assembles a CControlsChanger for turning standard Windows Forms
 * controls into DevExpress editors. The changer gets a type map from each WinForms control type to
 * its DevExpress replacement, plus a collection of converters for the combo, field and check-box
 * wrappers.
 */
using System.Windows.Forms;

namespace DraroVel.ControlsCustomization
{
	public class CControlsCustomizationManager
	{
		/// <summary>
		/// Created on first access; the same instance is returned afterwards.
		/// </summary>
		public	static	CControlsCustomizationManager	Instance
		{
			get
			{
				if (Instance_	== null)
					Instance_	=	new CControlsCustomizationManager();
				
				return Instance_;
			}
		}

		/// <summary>
		/// A fresh map and a fresh converter collection are built on each call, so separate
		/// changers never share them.
		/// </summary>
		public CControlsChanger CreateControlsChangerFromWindowsToDevExpress()
		{
			CControlsChanger	controlsChanger	=	new CControlsChanger();
			controlsChanger.ControlsMap			=	CreateControlsMapFromWindowsToDevExpress();
			controlsChanger.ZControlConverters	=	CreateZControlConverterCollectionFromWindowsToDevExpress();
			
			return controlsChanger;
		}

		public CControlsMap CreateControlsMapFromWindowsToDevExpress()
		{
			CControlsMap	controlsMap	=	new CControlsMap();
			
			// Keys are WinForms control types and values are the DevExpress editor types that
			// replace them; only these three pairs are mapped.
			controlsMap.Add(typeof(ComboBox), typeof(DevExpress.XtraEditors.ComboBoxEdit));
			controlsMap.Add(typeof(TextBox), 	typeof(DevExpress.XtraEditors.TextEdit));
			controlsMap.Add(typeof(CheckBox), typeof(DevExpress.XtraEditors.CheckEdit));
			
			return controlsMap;
		}

		public CZControlConverterCollection CreateZControlConverterCollectionFromWindowsToDevExpress()
		{
			CZControlConverterCollection	zcontrolConverterCollection	=	new CZControlConverterCollection();
			
			zcontrolConverterCollection.Add(new CZControlConverterCombo());
			zcontrolConverterCollection.Add(new CZControlConverterZField());
			zcontrolConverterCollection.Add(new CZControlConverterCheckBox());
			
			return zcontrolConverterCollection;
		}
		

		#region Private Fields

		static	CControlsCustomizationManager	Instance_;

		#endregion
	}
}
