using System;
using System.Windows.Forms;

namespace DraroVel
{
	/// <summary>Mantiene un CComboControl con dos Strings, que se corresponden con un booleano</summary>
	public class CComboBool:CCombo
	{
		/// <summary>
		/// When true, the first string is true and the second false; when false, the reverse.
		/// </summary>
		private bool	FirstIsTrue_;

		///<summary>CComboBool(CCombo, String, String, bool)</summary>
		///<param name="comboControl">CCombo asociado al control</param>
		///<param name="firstString">Primera String</param>
		///<param name="secondString">Segunda String</param>
		///<param name="firstIsTrue">Determina si la primera String representa el valor true del booleano</param>
		public CComboBool(CComboControl comboControl, string firstString, string secondString, bool firstIsTrue):
			base(comboControl, new string []{firstString,secondString}, false, "", false)
		{
			FirstIsTrue_=firstIsTrue;
		}

		///<summary>CComboBool(CComboControl, string, string)</summary>
		///<param name="comboControl">CCombo asociado al control</param>
		///<param name="firstString">Primera String</param>
		///<param name="secondString">Segunda String</param>
		///<remarks>El constructor por defecto toma firstIsTrue a true</remarks>
		public CComboBool(CComboControl comboControl, string firstString, string secondString):this(comboControl, firstString, secondString,true)
		{
		}

		///<param name="control">Componente con el que se construye el CComboBool</param>
		///<param name="firstString">Primera String</param>
		///<param name="secondString">Segunda String</param>
		///<param name="firstIsTrue">Determina si la primera String representa el valor true del booleano</param>
		///<summary>CComboBool(Component, string, string, bool)</summary>
		public CComboBool(Control control, string firstString, string secondString, bool firstIsTrue):
			this(CComboFactory.Instance.CreateComboControl(control), 
			firstString, secondString, firstIsTrue) { }

		///<summary><c>CComboBool(Control, string, string)</c> Configures a CCombobool with the object comonent
		///associated to it</summary>
		///<param name="control">Componente con el que se construye el CComboBool</param>
		///<param name="firstString">Primera String</param>
		///<param name="secondString">Segunda String</param>
		///<remarks>El constructor por defecto toma firstIsTrue a true</remarks>
		public CComboBool(Control control, string firstString, string secondString):
			this(CComboFactory.Instance.CreateComboControl(control), 
			firstString, secondString) { }

		///<summary>Wrap the configuration of an Object.</summary>
		///<param name="firstString">Primera String</param>
		///<param name="secondString">Segunda String</param>
		///<param name="firstIsTrue">Determina si la primera String representa el valor true del booleano</param>
		public void Setup(string firstString, string secondString, bool firstIsTrue) 
		{
			// FirstIsTrue_ is set before the base Setup refills the items, so any value read
			// during Setup already uses the new mapping.
			FirstIsTrue_=firstIsTrue;
			Setup(new string[] { firstString, secondString }, false, "", false);
		}

		/// <summary>Returns the index of the selected combo item and true/false depending
		/// on the value of the FirstIsTrue property.</summary>
		/// <value>True/false</value>
		public override Object Value
		{
			get 
			{ 
				// Index 0 gives true only if FirstIsTrue, otherwise false. Example: FirstIsTrue
				// false with index 1 selected gives (false==false), true. Needs one item selected;
				// an empty selection throws.
				return ((ComboControl_.SelectedIndices[0]==0)==FirstIsTrue);
			}
			set 
			{ 
				// The inverse of the getter: true selects index 0 when the first string is true,
				// else index 1.
				if(FirstIsTrue)
					ComboControl_.SelectedIndices=(( (bool)value )==false)?new int[] {1}: new int [] {0};
				else
					ComboControl_.SelectedIndices=(( (bool) value )==false)?new int[] {0}: new int [] { 1 };
			}
		}

		/// <summary>If it is the only one behind it is because if FirstIsTrue is true,
		/// we have FirstIsTrue()==CComboBool.Value, otherwise we have 
		/// FirstIsTrue()!=CComboBool.Value. </summary>
		/// <value>True/false</value>
		public bool FirstIsTrue 
		{ 
			get 
			{
				return FirstIsTrue_;
			} 
			set
			{
				FirstIsTrue_=value;
			}
		}
	}
}
