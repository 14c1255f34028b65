using System;
using System.Collections;
using System.Windows.Forms;

namespace DraroVel
{
	/// <summary>
	/// фабрика для создания status bar
	/// </summary>
	
	//V2.0.0
	public class CStatusBarFactory
	{
		#region Enumerations
		public enum enmStatusBarType
		{
			Standart,
			DevExpress,
			Custom
		}
		#endregion Enumerations
		#region private members
		private static CStatusBarFactory Instance_;
		private enmStatusBarType StatusBarType_ = enmStatusBarType.Standart;
		#endregion private members
		#region ctors
		private CStatusBarFactory()
		{
		}
		#endregion ctors
		#region public properties
		public static CStatusBarFactory Instance
		{
			get
			{
				if(Instance_ == null)
					Instance_ = new CStatusBarFactory();
				return Instance_;
			}
		}
		/// <summary>
		/// создать статус бар и подключить его к форме
		/// </summary>
		/// <param name="form">форма, к которой будет подключен статус бар</param>
		/// <param name="statusBarType">тип создаваемого статус бара</param>
		/// <returns>созданный и подключенный статус бар</returns>
		public CStatusBar CreateStatusBar(Form form, enmStatusBarType statusBarType)
		{
			// Any status bar or CStatusBarControl already on the form is removed first, so
			// repeated calls leave only one bar.
			StatusBarClear(form);
			CStatusBar statusBarCreated = null;
			// statusBarCreated stays null for an enum value outside the three handled ones, and
			// the Create call below then throws.
			if(statusBarType == enmStatusBarType.Custom)
				statusBarCreated = new CStatusBarPanel(new CStatusBarControl());
			else if(statusBarType == enmStatusBarType.DevExpress)
				statusBarCreated = new CStatusBarDevExpress(new DevExpress.XtraBars.BarManager());
			else if(statusBarType == enmStatusBarType.Standart)
				statusBarCreated = new CStatusBarStandard(new StatusBar());
			statusBarCreated.Create(form);
			return statusBarCreated;
		}
		/// <summary>
		/// Uses the factory-wide StatusBarType, which defaults to Standart.
		/// </summary>
		public CStatusBar CreateStatusBar(Form form)
		{
			return CreateStatusBar(form, StatusBarType);
		}
		private void StatusBarClear(Form form)
		{
			// Matches are collected first and removed afterwards, because removing while
			// enumerating form.Controls would break the enumeration.
			ArrayList list = new ArrayList();
			Control control;
			foreach(object obj in form.Controls)
			{
				control = (Control)obj;
				if(control is StatusBar || control is CStatusBarControl)
					list.Add(control);
			}
			foreach(object obj in list)
			{
				control = (Control)obj;
				form.Controls.Remove(control);
			}
		}
		/// <summary>
		/// тип создаваемого статус бара
		/// </summary>
		public enmStatusBarType StatusBarType
		{
			get
			{
				return StatusBarType_;
			}
			set
			{
				StatusBarType_ = value;
			}
		}
		#endregion public properties
		#region public methods
		
		/// <summary>
		/// Берет все элементы с формы и перемещает их в панель.  Панель присоединяется к форме.
		/// </summary>
		/// <param name="form">форма, с которой контролы берутся</param>
		/// <param name="typeOfPanel">тип контейнера, который будет создан</param>
		/// <param name="deltaHeigth">изменение высоты формы</param>
		/// <param name="controlsNotToMove">контрол, который должны остаться на форме</param>
		public void FromFormToPanel(Form form, Type typeOfPanel, int deltaHeigth, params Control[] controlsNotToMove)
		{
			if(!typeof(Control).IsAssignableFrom(typeOfPanel))
				throw new ArgumentException();
            
			Control panel = (Control)Activator.CreateInstance(typeOfPanel);
			if(panel == null || panel.Controls == null)			
				throw new ArgumentException();
			if(controlsNotToMove == null)
				controlsNotToMove = new Control[0];
			
			// Sized by the full control count; only the first list.Count slots are filled, in the
			// same order the controls are added to the panel.
			AnchorStyles[] anchorStylesSavedInPanel = new AnchorStyles[form.Controls.Count];
			ArrayList list = new ArrayList();
			for(int i = 0; i < form.Controls.Count; i++)
			{
				if(ControlContains(form.Controls[i], controlsNotToMove))
				{
					continue;
				}
				anchorStylesSavedInPanel[list.Count] = form.Controls[i].Anchor; //сохранить anchor, чтобы поставить соответствующий после перемещения 
				// Top|Left is set while the controls move, so resizing the form below does not
				// stretch or shift them; their saved anchors are restored once they sit in the
				// panel.
				form.Controls[i].Anchor = AnchorStyles.Top | AnchorStyles.Left;//а тут - чтобы проблем с сохранением пропорций ихняк
				
				list.Add(form.Controls[i]);
			}
			// The index is advanced only for controls that stay, because Remove shifts the next
			// control into the current slot.
			for(int i = 0; i < form.Controls.Count;)
			{
				if(ControlContains(form.Controls[i], controlsNotToMove))
				{
                    i++;
                    continue;
				}
				form.Controls.Remove(form.Controls[i]);
			}
			// The height change is applied before the panel is docked to fill, so the moved
			// controls are not laid out against the changed size.
			form.Height += deltaHeigth;
			form.Controls.Add(panel);
			panel.Controls.AddRange((Control[])list.ToArray(typeof(Control)));
			panel.Dock = DockStyle.Fill;
			// This relies on the panel having no children of its own before AddRange, so index i
			// matches slot i of the saved anchors.
			for(int i = 0; i < panel.Controls.Count; i++)
			{
				panel.Controls[i].Anchor = anchorStylesSavedInPanel[i];
			}
		}
		
		/// <summary>
		/// A control is matched by reference or by Equals; a null entry in controls is skipped
		/// because control itself is never null here.
		/// </summary>
		private bool ControlContains(Control control, params Control[] controls)
		{
			foreach(Control controlFromArray in controls)
			{
				if(control == controlFromArray || control.Equals(controlFromArray))
					return true;
			}
			return false;
		}
		
		public void FromFormToPanel(Form form, Type typeOfPanel)
		{
			FromFormToPanel(form, typeOfPanel, 0);
		}
		public void FromFormToPanel(Form form)
		{
			FromFormToPanel(form, typeof(Panel));
		}
		#endregion public methods
	}
}
