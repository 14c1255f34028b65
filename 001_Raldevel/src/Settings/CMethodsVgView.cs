using System;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DraroVel;

namespace Settings
{
	/* Esta clase me va a ayudar a abstraer de cualquier objeto los nombres de sus métodos
	 * y la correspondencia entre los nombres de los parámetros para sus casos y los tipos de los 
	 * parámetros para poder crear tablas de reflexión de forma intuitiva y amigable */
	public class CMethodsVgView:IDisposable
	{
		#region Atributos
		/// <summary>
		/// Shows the methods of an object in a combo and the parameters of the selected method in a
		/// vertical grid.
		/// </summary>
		private object Object_;												// Object sobre el que se desea sacar la información
		private VGridControl ParametersVg_;									// Panel donde mostrar los parámetros
		private ComboBox MethodsCmb_;										// Combo donde mostrar los métodos disponibles
		private CMemberInfoCollection MethodsInfo_;							// Estructura de nombres y tipos de los métodos del objeto
		private CParametersVgView ParametersVgView_;						// Controlador de presentación de los parámetros
		private DraroVel.CCombo comboMethods;								// Combo que maneja el valor del combo en la interfaz gráfica
		private System.Windows.Forms.Label lblParameterDescr;				// Label para saber qué parámetros son necesarios.

		private bool ShowType_=false;
		#endregion Atributos

		#region Construcción - Destrucción
		public CMethodsVgView(ComboBox methodsCmb, VGridControl parametersVg, 
						      object obj, CMemberInfoCollection methodsInfo, bool showType)
		{
			MethodsCmb_=methodsCmb;
			ParametersVg_=parametersVg;
			Object_=obj;
			MethodsInfo_=methodsInfo;
			ShowType_=showType;
			SetView();
		}

		public CMethodsVgView(ComboBox methodsCmb, VGridControl parametersVg, 
						      System.Windows.Forms.Label lblParameterDescr, 
							  object obj, CMemberInfoCollection methodsInfo, bool showType)
		{
			MethodsCmb_=methodsCmb;
			ParametersVg_=parametersVg;
			this.lblParameterDescr=lblParameterDescr;
			Object_=obj;
			MethodsInfo_=methodsInfo;
			ShowType_=showType;
			SetView();
		}
		#endregion Construcción - Destrucción

		#region Propiedades
		public object Object 
		{ 
			get { return Object_; } 
			set 
			{
				Object_=value;
				SetView();
			} 
		}

		public CParametersVgView ParametersVgView
		{ 
			get { return ParametersVgView_; } 
			set 
			{
				SetView();
				if(ParametersVgView_!=null&&ParametersVgView_!=value)
					ParametersVgView_.Dispose();
				ParametersVgView_=value;
			} 
		}
		
		#endregion Propiedades

		#region Métodos públicos
		// Vuelca los métodos en los combos.
		public void SetView()
		{
			/* Primero comprobamos si existen los nombres y tipos de los métodos cargados. 
			 * En caso afirmativo, no hay que hacer nada. Si no, si el object implementa la interfaz
			 * IMethodsInfo, ya puede dar sus métodos. Si no los intentamos con la reflexión normal. */
			if(MethodsInfo_==null)
				if(Object_ is IMethodsInfo)
				{
					IMethodsInfo methodsInfo=Object_ as IMethodsInfo;
					MethodsInfo_=methodsInfo.MethodsInfo;
				}
				else
				{
					CMemberInfoMethods mi=new CMemberInfoMethods();
					MethodsInfo_=mi.CreateMethodsInfo(Object_.GetType());
				}
					
			// Detached during refill so rebuilding the combo doesn't fire the handler on
			// half-built data.
			MethodsCmb_.SelectedIndexChanged-=new EventHandler(MethodsCmb_SelectedIndexChanged);
			System.Collections.ArrayList keys=new System.Collections.ArrayList();
			MethodsCmb_.BeginUpdate();
			foreach(CMethodInfo method in MethodsInfo_.Collection )
			{
				keys.Add(method.GetKey());
			}
			comboMethods=new CCombo(MethodsCmb_, keys);
			MethodsCmb_.EndUpdate();

			MethodsCmb_.SelectedIndexChanged+=new EventHandler(MethodsCmb_SelectedIndexChanged);

			// Vuelco en combo y parámetros de lo que corresponde al primer
			// valor del combo.
			MethodsCmb_SelectedIndexChanged(this, null);
		}
		#endregion Métodos públicos

		#region Manejadores de eventos
		private void MethodsCmb_SelectedIndexChanged(object sender, EventArgs e)
		{

			if(MethodsCmb_.SelectedItem!=null&&comboMethods!=null)
			{
				// comboMethods.Value is the key from GetKey, which MethodsInfo_ is indexed by.
				CMethodInfo methodInfo=MethodsInfo_[comboMethods.Value as string] as CMethodInfo;
				CMemberInfoCollection parameters=methodInfo.Parameters;

				// The old parameter view is disposed before a new one is bound to the same grid.
				if(ParametersVgView_!=null)
					ParametersVgView_.Dispose();

				ParametersVgView_=new CParametersVgView(ParametersVg_, parameters, ShowType_);
				// The grid and its label are hidden when the method takes no parameters.
				if(parameters.Dictionary.Count>0)
				{
					ParametersVg_.Visible=true;
					if(lblParameterDescr!=null)
						lblParameterDescr.Visible=true;
				}
				else
				{
					ParametersVg_.Visible=false;
					if(lblParameterDescr!=null)
						lblParameterDescr.Visible=false;
				}
			}
				
		}
		#endregion Manejadores de eventos

		#region Miembros de IDisposable
		public void Dispose()
		{
			MethodsCmb_.SelectedIndexChanged-=new EventHandler(MethodsCmb_SelectedIndexChanged);
			if(ParametersVgView_!=null)
				ParametersVgView_.Dispose();
		}
		#endregion

	}
}
