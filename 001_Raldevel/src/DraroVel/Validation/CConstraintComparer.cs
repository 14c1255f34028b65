using System;
using System.Collections;

namespace DraroVel.Validation
{
	/// <summary>
	/// Сравнивает два свойства
	/// </summary>
	public class CConstraintComparer : CConstraint
	{
		/// <summary>
		/// GetValueRight reads PropertyNameRight_ when it is set and the object is not null,
		/// otherwise it returns Value_.
		/// </summary>
		private string PropertyNameLeft_,PropertyNameRight_;
		private object Value_;
		private enmOperators Operator_ ;

		/// <summary>
		/// Конструктор с двумя названиями свойств
		/// </summary>
		/// <param name="propertyNameLeft">Левое свойство</param>
		/// <param name="propertyNameRight">Правое свойство</param>
		/// <param name="oper">Операция сравнения</param>
		public CConstraintComparer( string propertyNameLeft, string propertyNameRight,enmOperators oper )
		{
			PropertyNameLeft_ = propertyNameLeft;
			PropertyNameRight_ = propertyNameRight;
			Operator_ = oper;
		}

		
		/// <summary>
		/// Конструктор с названием свойства и значением
		/// </summary>
		/// <param name="propertyNameLeft">Левое свойство</param>
		/// <param name="value">Значение, с кторым проверяется левое свойство</param>
		/// <param name="oper">Операция сравнения</param>
		public CConstraintComparer( string propertyNameLeft,object value,enmOperators oper )
		{
			// PropertyNameRight_ stays null, so every comparison uses the fixed Value_.
			PropertyNameLeft_ = propertyNameLeft;
			Value_ = value;
			Operator_ = oper;
		}

		/// <summary>
		/// Левое свойство
		/// </summary>
		public string PropertyNameLeft
		{
			get
			{
				return PropertyNameLeft_;
			}
		}

		/// <summary>
		/// Правое выражение
		/// </summary>
		public string PropertyNameRight
		{
			get
			{
				return PropertyNameRight_;
			}
		}

		/// <summary>
		/// Значение для сравнения
		/// </summary>
		public object Value
		{
			get
			{
				return Value_;
			}
		}

		/// <summary>
		/// Операция сравнения
		/// </summary>
		public enmOperators Operator
		{
			get
			{
				return Operator_;
			}
		}

		/// <summary>
		/// Возвращает значение левого свойства объекта.
		/// </summary>
		/// <param name="obj">Объект.</param>
		protected object GetValueLeft( object obj )
		{
			object val = null;
			if( obj != null && PropertyNameLeft != null ) val = GetPropertyValue( PropertyNameLeft, obj );
			return val;
		}

		/// <summary>
		/// Возвращает значение правого свойства 
		/// </summary>
		/// <param name="obj">Объект.</param>
		protected object GetValueRight( object obj )
		{
			object val = null;
			if( obj != null && PropertyNameRight != null )
				val = GetPropertyValue( PropertyNameRight, obj );
			else 
				val = Value;
			return val;

		}

		/// <summary>
		/// Возвращает значение свойства объекта
		/// </summary>
		/// <param name="propertyName">Имя свойства</param>
		/// <param name="obj">Объект</param>
		protected object GetPropertyValue(string propertyName,object obj )
		{
			object val = BaseClasses.Functions.GetPropertyValue( propertyName,obj );
			return val;
		}

		/// <summary>
		/// Текст операции сравнения
		/// </summary>
		/// <param name="oper">Операция</param>
		public static string GetOperatorString( enmOperators oper )
		{
			// Operators not listed below yield an empty string.
			string ret = "";
			if ( oper == enmOperators.Equal ) ret = "=";
			else if ( oper == enmOperators.Less ) ret = "<";
			else if ( oper == enmOperators.LessEqual ) ret = "<=";
			else if ( oper == enmOperators.Greater ) ret = ">";
			else if ( oper == enmOperators.GreaterEqual ) ret = ">=";
			else if ( oper == enmOperators.NotEqual ) ret = "!=";
			return ret;
		}

		/// <summary>
		/// Проверяет, удовлетворяет ли объект условию
		/// </summary>
		/// <returns></returns>
		public override bool IsValid( object obj )
		{
			bool ret;
			// A left value that is null or not IComparable leaves val1 null. GetType then throws
			// inside the try, val2 becomes null, and the object passes.
			IComparable val1 = GetValueLeft( obj ) as IComparable;
			object val2 = GetValueRight( obj );
			try
			{
				// The right value is converted to the left value's type so CompareTo sees matching
				// types. For example, the string "10" against an int left value becomes 10. A
				// failed conversion also lets the object pass.
				val2 = Convert.ChangeType( val2, val1.GetType() );
			}
			catch
			{
				val2 = null;
			}
			// A missing or unconvertible value counts as valid. For a comparable pair, an operator
			// not listed here fails.
			if( val2 != null && val1 != null )
			{
				int cf = val1.CompareTo( val2 );
				if ( Operator == enmOperators.Less ) ret = ( cf < 0 );
				else if ( Operator == enmOperators.LessEqual ) ret = ( cf <= 0 );
				else if ( Operator == enmOperators.Equal ) ret = ( cf == 0 );
				else if ( Operator == enmOperators.Greater ) ret = ( cf > 0 );
				else if ( Operator == enmOperators.GreaterEqual ) ret = ( cf >= 0 );
				else if ( Operator == enmOperators.NotEqual ) ret = ( cf != 0 );
				else ret = false;
			}
			else
				ret = true;
			return ret;	
		
		}

		
		/// <summary>
		/// Builds "left op right". With the fixed value 18 and GreaterEqual, the text ends in
		/// "&gt;= 18". A null fixed value leaves the right side empty.
		/// </summary>
		public override string GetDescription( Settings.CPropertyInfoCollection propertiesInfo )
		{
			string leftProp = "";
			if ( PropertyNameLeft != null ) leftProp = Settings.CMembersInfoFactory.Instance.GetPropertyNameToShow( PropertyNameLeft, propertiesInfo );
			string rightProp = "";
			if ( PropertyNameRight != null ) rightProp = Settings.CMembersInfoFactory.Instance.GetPropertyNameToShow( PropertyNameRight, propertiesInfo );
			else if ( Value != null ) rightProp = Value.ToString();
			string oper = GetOperatorString(Operator);
			string ret = String.Format( "{0} {1} {2}", leftProp, oper, rightProp ) ;
			return ret;
		}
		
		/// <summary>
		/// Only the names that are set are returned, so a comparer built with a fixed value lists
		/// one name.
		/// </summary>
		public override ICollection PropertiesNames 
		{
			get
			{
				ArrayList names = new ArrayList(2);
				if ( PropertyNameLeft != null ) names.Add( PropertyNameLeft );
				if ( PropertyNameRight!=null) names.Add( PropertyNameRight );
				return names;
			}
		}
	}
}
