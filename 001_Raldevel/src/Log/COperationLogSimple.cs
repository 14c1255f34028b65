/*
 * Collects log lines as plain strings and renders them as a numbered list. MethodStart and
 * MethodEnd build entry and exit lines. The formatting overload of Add passes through CFormats
 * before reaching the virtual Add(string), and ToString numbers every line except separators.
 * Empty returns one shared COperationLogSimpleFictive whose overrides ignore their input, so
 * logging through it records nothing.
 */
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using DraroVel;
using DraroVel.Formats;

namespace Log
{
	/// <summary>
	/// Summary description for COperationLogSimple 
	/// </summary>
	public class COperationLogSimple
	{
		private static COperationLogSimple Empty_;

		List<string> Items_ = new List<string>();
		string SeparatorText_ = "—————————————————";

		public COperationLogSimple()
		{
		}

		public virtual void MethodStart (string methodName, string[] parametersNames, params object[] parameters)
		{
			string text = methodName + " started";

			if (parameters.Length > 0)
			{
				// Example: MethodStart("Load", new[] {"id"}, 5, "x") gives "Load started with
				// parameters (id = 5,<No Name> = x)." Any value beyond the length of the names
				// array is labelled <No Name>.
				string parametersList = CreateParametersList (parametersNames, parameters);
				text += " with parameters (" + parametersList + ").";
			}
			else
				text += ".";

			Add (text);
		}

		private string CreateParametersList (string[] parametersNames, params object[] parameters)
		{
			string parametersList = "";

			for (int i = 0; i < parameters.Length; i++)
			{
				string name = "<No Name>";
				if (parametersNames.Length >= i + 1)
					name = parametersNames [i];
				object parameter = parameters [i];
				string pair = string.Format ("{0} = {1}", name, parameter);
				parametersList += pair;

				if (i != parameters.Length - 1)
					parametersList += ",";
			}
			return parametersList;
		}

		public virtual void MethodEnd (string methodName, object returnValue)
		{
			// A null return value is logged as the text null.
			if (returnValue == null)
				returnValue = "null";

			Add (methodName + " ended and returned {0}", returnValue);
		}

		public virtual void MethodEnd (string methodName)
		{
			Add (methodName + " ended.");
		}

		public void Add (string text, params object[] objects)
		{
			text = CFormats.Formats.FormatString (text, objects, CFormats.Instance.NumberDetailed);
			Add (text);
		}

		public virtual void Add (string text)
		{
			Items_.Add (text);
		}

		public void AddSeparator()
		{
			Add(SeparatorText);
		}

		public void Add (COperationLogSimple log)
		{
			foreach (string item in log.Items)
				Add (item);
		}

		public string SeparatorText
		{
			get { return SeparatorText_; }
			set { SeparatorText_ = value; }
		}

		public List<string> Items
		{
			get { return Items_; }
		}

		public override string ToString()
		{
			// 15 characters per item is only an initial capacity guess; the builder grows as
			// needed.
			int size = 15;
			StringBuilder sb = new StringBuilder (Items.Count * size);
			
			int counter = 1;

			foreach (string item in Items)
			{
				string text = item;

				// Separators are matched by text equality and left unnumbered, so ["a", separator,
				// "b"] renders as "1) a", the separator, then "2) b". Each line already ends in
				// \r\n and AppendLine adds another, which leaves a blank line between entries.
				if (text == SeparatorText)
					text = text + "\r\n";
				else
					text = counter++ + ") " + text + "\r\n";

				sb.AppendLine (text);
			}

			string str = sb.ToString();
			return str;
		}

		public static COperationLogSimple Empty
		{
			get
			{
				if (Empty_ == null)
					Empty_ = new COperationLogSimpleFictive();

				return Empty_;
			}
		}
	}

	/// <summary>
	/// Summary description for COperationLogSimpleFictive 
	/// </summary>
	public class COperationLogSimpleFictive : COperationLogSimple
	{
		public COperationLogSimpleFictive()
		{
		}

		/// <summary>
		/// Every other Add path ends in this override, so AddSeparator, Add(log) and the formatting
		/// Add also record nothing here.
		/// </summary>
		public override void Add (string text)
		{
			//Do nothing
		}

		public override void MethodStart (string methodName, string[] parametersNames, params object[] parameters)
		{
			//Do nothing
		}

		public override void MethodEnd (string methodName)
		{
			//Do nothing
		}

		public override void MethodEnd (string methodName, object returnValue)
		{
			//Do nothing
		}
	}
}
