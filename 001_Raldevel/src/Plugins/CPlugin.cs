/*
 * Abstract base for plugins managed by CPluginsManager. It carries a name, description, assembly
 * path, a loaded flag set from outside and an initialized flag toggled by Initialize and Dispose.
 * Text properties turn null into an empty string on first read. Identity is the name plus the
 * major.minor version read from the assembly file. CheckPluginNames lets a plugin require that the
 * plugins it depends on are loaded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DraroVel.Validation;


namespace Plugins
{
    #region abstract CPlugin

    public abstract class CPlugin : IDisposable
    {
        #region Protected members
        protected string Name_ = null;
        protected string Description_ = null;
        protected bool Initialized_ = false;
        #endregion
        #region Private members
        string AssemblyPath_ = null;
        bool IsLoaded_ = false;
        List<string> ApplicationsList_;
        #endregion

        public CPlugin()
        {
        }
        

        #region Methods

        /// <summary>
        /// Initialize the object (prepare for work).
        /// </summary>
        public virtual void Initialize()
        {
            Initialized_ = true;
        }
        /// <summary>
        /// Check the object correctness.
        /// Throws exception if the object is incorrect.
        /// </summary>
        public virtual void Validate()
        {
            // Name never returns null, so comparing with string.Empty is enough to catch an unset
            // name.
            if (Name == string.Empty) 
                throw new UserException("Name must be not empty");
        }

        /// <summary>
        /// Проверяет, что плагины с указанными именами загружены.
        /// Если какие-то из них не загружены, возникает исключение с их перечнем.
        /// </summary>
        protected virtual void CheckPluginNames(params string[] names)
        {
            List<string> errorNames = new List<string>();

            foreach (string StringName in names)
            {
                string name = StringName;
                bool isLoaded = false;
                // A name counts as satisfied only if some plugin in the manager's collection has
                // it and is marked loaded.
                foreach (CPlugin plugin in CPluginsManager.Instance.PluginsCollection)
                {
                    if (plugin.Name == name && plugin.IsLoaded)
                        isLoaded = true;
                }
                if (!isLoaded)
                    errorNames.Add(name);
            }
            if (errorNames.Count == 0) return;
            
            string res = "The ";
            foreach (string StringName in errorNames)
            {
                string name = StringName;
                res += "'" + name + "', ";
            }
            // TrimEnd strips the trailing comma and space left after the last quoted name.
            res = res.TrimEnd(", ".ToCharArray());
            // For missing names A and B and this plugin X, the message reads: The 'A', 'B' plugins
            // cannot be removed because it is used by 'X' plugin.
            res += " plugin" + (errorNames.Count > 1 ? "s" : "") + " cannot be removed because it is used by '" + Name + "' plugin.";
            throw new UserException(res);
        }

        /// <summary>
        /// Free unmanaged resorces
        /// </summary>
        public virtual void Dispose()
        {
            Initialized_ = false;
        }
        #endregion

        #region Properties
        
        public string Name
        {
            get
            {
                if (Name_ == null)
                    Name_ = string.Empty;
                return Name_;
            }
        }
        public string Description
        {
            get
            {
                if (Description_ == null)
                    Description_ = string.Empty;

                return Description_;
            }
        }
        public List<string> ApplicationsList
        {
            get
            {
                if (ApplicationsList_ == null)
                    ApplicationsList_ = new List<string>();
                return ApplicationsList_;
            }
        }
        public bool Inizialized
        {
            get
            {
                // Reflects only Initialize and Dispose calls on this object; derived overrides
                // must call the base method to keep it accurate.
                return this.Initialized_;
            }
        }
        public string AssemblyPath
        {
            get
            {
                if (AssemblyPath_ == null)
                    AssemblyPath_ = string.Empty;
                return AssemblyPath_;
            }
            set
            {
                AssemblyPath_ = value;
            }
        }
        public bool IsLoaded
        {
            get
            {
                return IsLoaded_;
            }
            set
            {
                IsLoaded_ = value;
            }
        }
        public string Version
        {
            get
            {
                // The assembly file at AssemblyPath is read on every access, so an empty or
                // invalid path makes this getter throw.
                Version version = AssemblyName.GetAssemblyName(this.AssemblyPath).Version;
                string Version = version.Major.ToString() + "."
                    + version.Minor.ToString();
                return Version;
            }
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }
        public override bool Equals(object obj)
        {
            CPlugin plugin = obj as CPlugin;
            // Comparing Version reads both plugins' assembly files; two plugins are equal when
            // their names and major.minor versions match, whatever their build or revision.
            bool result = (plugin != null) && plugin.Name == Name && plugin.Version == Version;
            return result;
        }
    }
    #endregion
}
