/*
 * Declares the delegate raised while a form validates its bound object, and the interface a form
 * implements to hold that object, a read-only flag and the ValidatingObject event.
 */
using System;
using System.ComponentModel;
using DraroVel.Validation;

namespace DraroVel
{
	/// <summary>
	/// Handlers can set Cancel on the CancelEventArgs and add entries to the CValidationResults
	/// passed alongside the object.
	/// </summary>
	public delegate void ValidatingObjectEventHandler(object sender, CancelEventArgs e, object obj, CValidationResults validationResults);
	/// <summary>
	/// Описание IFormObject.
	/// </summary>
	public interface IFormObject
	{
		//Methodes
		void OnValidatingObject(object sender, System.ComponentModel.CancelEventArgs e, object obj, CValidationResults validationResults);

		//Properties
		object Object { get; set; }
		bool IsReadOnly { get; set; }

		//Events
		event ValidatingObjectEventHandler ValidatingObject;
	}
}
