/*
 * Binds a target object, an argument array and a reflected method so the call can be run later,
 * including on a thread through the ThreadStart property. Constructors take either a delegate, or
 * a type or instance plus a method name. A named lookup goes through FindMethod, which collects
 * public and non-public, instance and static methods. It keeps those with the same name and
 * argument count whose parameter types are compatible with the runtime argument types, and takes
 * the first. Initialize then stores the three values and rejects a missing target for an instance
 * method.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Threading;

namespace DraroVel
{
    public class CMethod
    {
        /// <summary>
        /// A null target is accepted only for static methods; the type-based constructor always
        /// passes null, so it can bind only static methods.
        /// </summary>
        void Initialize(object obj, object[] parameters, MethodInfo methodInfo)
        {
            Object_ = obj;
            Parameters_ = parameters;
            MethodInfo_ = methodInfo;
            if (Object == null && !MethodInfo.IsStatic) throw new ArgumentNullException("Object", @"Object cannot be null when the method is not static.");
        }

        /// <summary>
        /// Uses the delegate's own target and method, so no name lookup takes place.
        /// </summary>
        public CMethod(Delegate method, Object[] parameters) { Initialize(method.Target, parameters, method.Method); }

        public CMethod(Delegate method) : this(method, null) { }

        public CMethod(object obj, string methodName, params Object[] parameters)
        {
            MethodInfo method = FindMethod(obj.GetType(), methodName, parameters);
            Initialize(obj, parameters, method);
        }

        public CMethod(Type type, string methodName, Object[] parameters)
        {
            MethodInfo method = FindMethod(type, methodName, parameters);
            Initialize(null, parameters, method);
        }

        private object Object_;
        public object Object
        {
            get { return Object_; }
        }

        private Object[] Parameters_;
        public Object[] Parameters
        {
            get { return Parameters_; }
        }

        private MethodInfo MethodInfo_;
        public MethodInfo MethodInfo
        {
            get { return MethodInfo_; }
        }

        public object Invoke()
        {
            return Invoke(Parameters);
        }
        /// <summary>
        /// Discards the result so the call fits the ThreadStart signature.
        /// </summary>
        public void InvokeNoReturn() { Invoke(); }

        /// <summary>
        /// Uses the stored target with the arguments given here instead of the stored ones.
        /// </summary>
        public object Invoke(Object[] parameters)
        {
            object result = MethodInfo.Invoke(Object, parameters);
            return result;
        }

        public ThreadStart ThreadStart
        {
            get
            {
                ThreadStart methodStart = new ThreadStart(InvokeNoReturn);
                return methodStart;
            }
        }

        /// <summary>
        /// A null argument gives a null type, which later matches any parameter; a null array gives
        /// an empty array, so only parameterless overloads match.
        /// </summary>
        private Type[] GetParametersTypes(Object[] parameters)
        {
            ArrayList typesList = new ArrayList();
            if (parameters != null)
            {
                foreach (Object obj in parameters)
                {
                    typesList.Add(obj != null ? obj.GetType() : null);
                }
            }
            Type[] types = (Type[])typesList.ToArray(typeof(Type));
            return types;
        }

        private MethodInfo FindMethod(Type type, string methodName, Object[] parameters)
        {
            Type[] parametersTypes = GetParametersTypes(parameters);
            MethodInfo method = FindMethod(type, methodName, parametersTypes);
            // A failed lookup is reported as an ArgumentException naming the method and the
            // argument count.
            if (method == null) throw new ArgumentException("Method with name " + methodName + " with " + (parameters == null ? 0 : parameters.Length).ToString() + " parameters could not be found.", "methodName");
            return method;
        }

        private MethodInfo FindMethod(Type type, string methodName, Type[] parametersTypes)
        {
            MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
                 | BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.IgnoreCase);
            MethodInfo method = FindMethod(methods, methodName, parametersTypes);
            return method;
        }

        private MethodInfo FindMethod(MethodInfo[] methods, string methodName, Type[] parametersTypes)
        {
            ArrayList methodsList = new ArrayList();
            foreach (MethodInfo method in methods)
            {
                // The name comparison is case-sensitive.
                if (method.Name == methodName)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == parametersTypes.Length)
                    {
                        bool equals = true;
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            ParameterInfo parameter = parameters[i];
                            Type type = parametersTypes[i];
                            // A null argument type matches any parameter type.
                            if (type != null && !TypesAreEqual(parameter.ParameterType, type))
                            {
                                equals = false;
                                break;
                            }
                        }
                        // Only overloads whose parameter types fit the argument types are added.
                        if (equals) methodsList.Add(method);
                    }
                }
            }
            // When several overloads fit, the first in the order returned by GetMethods wins.
            MethodInfo result = methodsList.Count > 0 ? (MethodInfo)methodsList[0] : null;
            return result;
        }
        
        private bool TypesAreEqual(Type lhs, Type rhs)
        {
            // Assignability is accepted in either direction: a string argument fits an object
            // parameter, and a base-class argument also fits a derived-class parameter.
            bool equals = lhs.Equals(rhs);
            if (!equals) equals = lhs.IsAssignableFrom(rhs);
            if (!equals) equals = rhs.IsAssignableFrom(lhs);
            return equals;
        }
    }
}
