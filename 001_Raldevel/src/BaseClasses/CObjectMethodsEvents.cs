using System;

namespace BaseClasses
{
    /// <summary>
    /// Lets observers follow method starts and ends, with their parameters and results, without
    /// changing what the observed code does.
    /// </summary>
    public class CObjectMethodsEvents
    {
        ////////////////////////////////////////////////////////////////////
        //  Possible Method Events
        
        // 1. Control.TextChanged
        // 2. Control.Text
        // 3. Control.Validating
        // 4. CText.Format
        // 5. CText.Validate
        // 6. CView.Refresh

        public delegate void            MethodStartedEventHandler   (string methodName, params object[] parameters);
        public delegate void            MethodEndedEventHandler     (string methodName, bool isVoid, object result, params object[] parameters);

        //  Enkapsuliert damit die Console das ausgeben kann und das Verhalten des Casers nicht damit beeinflusst wird

        public void  OnMethodStarted   (string methodName, params object[] parameters)  { if (MethodStarted != null)   MethodStarted(methodName, parameters); }
        /// <summary>
        /// isVoid tells apart a void method from one whose result is null.
        /// </summary>
        public void  OnMethodEnded     (string methodName, bool isVoid, object result, params object[] parameters)    { if (MethodEnded != null)     MethodEnded(methodName, isVoid, result, parameters); }

        public event MethodStartedEventHandler      MethodStarted;
        public event MethodEndedEventHandler        MethodEnded;

    }
}
