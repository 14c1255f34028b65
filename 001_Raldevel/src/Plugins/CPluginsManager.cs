/*
 * Keeps the single list of plugins for the running application. It finds plugins by reflection in
 * assembly files, checks them, initialises those still enabled and saves which assemblies to load
 * and whether each plugin is on. A plugin is accepted only when its ApplicationsList names
 * ApplicationName, so that name must be set before loading. Load either scans the program folder
 * or rebuilds the list from saved entries, and both paths validate before initialising. Save runs
 * whenever OnAfterChange is called, because the constructor subscribes it to AfterChange.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using DevExpress.Xpo;

using DbCollection;

using BaseClasses;
using DraroVel;

namespace Plugins
{
  public class CPluginsManager
  {
    /// <summary>
    /// Created on the first read of Instance.
    /// </summary>
    static private CPluginsManager Instance_;

    string ApplicationName_ = "";
    List<CPlugin> PluginsCollection_ = null;

    private CPluginsManager()
    {
      AfterChange += new ThreadStart(Save);
    }

    static public CPluginsManager Instance
    {
      get
      {
        if (Instance_ == null)
          Instance_ = new CPluginsManager();

        return Instance_;
      }
    }

    public List<CPlugin> PluginsCollection
    {
      get
      {
        if (PluginsCollection_ == null)
          PluginsCollection_ = new List<CPlugin>();

        return PluginsCollection_;
      }
    }

    public string ApplicationName
    {
      get
      {
        return ApplicationName_;
      }
      set
      {
        ApplicationName_ = value;
      }
    }

    /// <summary>
    /// Each pass validates every enabled plugin and turns off those that fail. Passes repeat until
    /// one turns nothing off, so the remaining plugins are rechecked after others are disabled.
    /// Each repeat disables at least one plugin, so the loop ends. The result is false if any
    /// plugin was turned off.
    /// </summary>
    public bool ValidatePluginsCollection()
    {
      bool result = true;
      bool isAct = true;

      while (isAct)
      {
        isAct = false;

        foreach (CPlugin plugin in PluginsCollection)
        {
          if (!plugin.IsLoaded)
            continue;

          bool isLoaded = Validate(plugin);

          plugin.IsLoaded = isLoaded;

          if (!isLoaded)
          {
            result = false;
            isAct  = true;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Any exception from the plugin's own check is reported to the user and counts as a failure
    /// instead of propagating.
    /// </summary>
    private bool Validate(CPlugin plugin)
    {
      try
      {
        plugin.Validate();

        return true;
      }
      catch(Exception exception)
      {
        CGui.Exception(exception);
        CGui.MessageBox(null, exception);

        return false;
      }
    }

    /// <summary>
    /// A file that loads stays loaded in the application domain; any load error gives false.
    /// </summary>
    public bool IsDotNETAssembly(string assemblyPath)
    {
      try
      {
        Assembly assembly = Assembly.LoadFile(assemblyPath);

        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Returns an empty array when the file cannot be loaded or its types cannot be read. A type
    /// counts only if it has a public static Instance property returning a CPlugin. AssemblyPath is
    /// set on that instance even when it is then left out for not listing ApplicationName.
    /// </summary>
    public CPlugin[] AssemblyAnalysis(string assemblyPath)
    {
      Assembly assembly = null;

      List<CPlugin> plugins = new List<CPlugin>();

      try
      {
        assembly = Assembly.LoadFile(assemblyPath);
      }
      catch
      {
        return plugins.ToArray();
      }

      Type[] types = null;

      try
      {
        types = assembly.GetTypes();
      }
      catch
      {
        return plugins.ToArray();
      }

      foreach (Type type in types)
      {
        if (!(typeof(CPlugin)).IsAssignableFrom(type))
          continue;

        PropertyInfo instanceProperty = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.GetProperty);

        if (instanceProperty == null)
          continue;

        CPlugin plugin = instanceProperty.GetValue(null, null) as CPlugin;

        if (plugin == null)
          continue;

        plugin.AssemblyPath = assemblyPath;

        if (plugin.ApplicationsList.Contains(ApplicationName))
         plugins.Add(plugin);
      }

      return plugins.ToArray();
    }

    /// <summary>
    /// Picks the highest major.minor version among plugins with this name, comparing both parts as
    /// integers, so "1.10" beats "1.9". Each version needs at least two dot-separated numeric
    /// parts, or parsing throws.
    /// </summary>
    public CPlugin GetLastPluginVersion(string name)
    {
      int max = 0;
      int min = 0;

      CPlugin result = null;

      foreach (CPlugin plugin in Instance.PluginsCollection)
      {
        if (plugin.Name == name)
        {
          string[] version = plugin.Version.Split('.');

          int intMax = int.Parse(version[0]);
          int intMin = int.Parse(version[1]);

          if (intMax > max ||
             (intMax == max && intMin > min))
          {
            max     = intMax;
            min     = intMin;
            result  = plugin;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Tries every file in the folder, and files that are not assemblies add nothing. The list is
    /// cleared first, every plugin found starts enabled, and only those that pass validation are
    /// initialised.
    /// </summary>
    public void LoadAllPluginsFromFolder(string folderPath)
    {
      DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);

      FileInfo[] files = directoryInfo.GetFiles();

      PluginsCollection.Clear();

      foreach (FileInfo info in files)
      {
        CPlugin[] plugins = AssemblyAnalysis(info.FullName);

        PluginsCollection.AddRange(plugins);
      }

      foreach (CPlugin plugin in PluginsCollection)
        plugin.IsLoaded = true;

      ValidatePluginsCollection();

      foreach (CPlugin plugin in PluginsCollection)
        if (plugin.IsLoaded)
          plugin.Initialize();
    }

    public event ThreadStart AfterChange = null;

    /// <summary>
    /// Exceptions from handlers, including Save, are reported and not rethrown.
    /// </summary>
    public void OnAfterChange()
    {
      try
      {
        if (AfterChange != null)
          AfterChange();
      }
      catch(Exception exception)
      {
        CGui.Exception(exception);
      }
    }

    /// <summary>
    /// Writes one entry per plugin into two index-aligned lists holding the path and the enabled
    /// flag. Paths under the program folder are stored relative to it, so with startup path P the
    /// path P + "\Plugin.dll" is stored as "\Plugin.dll". Clearing FirstLoad makes the next Load
    /// rebuild from these lists.
    /// </summary>
    public void Save()
    {
      CPersistentPluginsManager persistentPluginsManager = new CPersistentPluginsManager();

      foreach (CPlugin plugin in PluginsCollection)
      { 
        string assemblyPath = plugin.AssemblyPath;

        if (assemblyPath.StartsWith(Application.StartupPath))
          assemblyPath = assemblyPath.Substring(Application.StartupPath.Length, assemblyPath.Length - Application.StartupPath.Length);

        persistentPluginsManager.AssemblyPathList.Add(assemblyPath);  
        persistentPluginsManager.IsLoadedList.Add(plugin.IsLoaded);
      }

      persistentPluginsManager.FirstLoad = false;

      DbCollection.CDataDictionaryXpo.Instance.SaveObject(persistentPluginsManager);
    }

    public void Load()
    {
      CPersistentPluginsManager persistentPluginsManager = new CPersistentPluginsManager();

      DbCollection.CDataDictionaryXpo.Instance.LoadObject(persistentPluginsManager);

      if (persistentPluginsManager.FirstLoad)
        LoadAllPluginsFromFolder(Application.StartupPath);
      else
      {
        // Entry i of both lists describes the same plugin, as Save wrote them.
        for (int i = 0; i < persistentPluginsManager.AssemblyPathList.Count; i++)
        {
          bool isLoaded = (bool)persistentPluginsManager.IsLoadedList[i];

          string assemblyPath = (string)persistentPluginsManager.AssemblyPathList[i];

          // A path stored relative to the program folder starts with the separator ("\\" on
          // Windows, "/" elsewhere, where an absolute path starts with it too but names a file).
          if (assemblyPath.StartsWith("\\") || assemblyPath.StartsWith(Path.DirectorySeparatorChar.ToString()) && !File.Exists(assemblyPath))
            assemblyPath =  Application.StartupPath + assemblyPath;

          CPlugin[] plugins = AssemblyAnalysis(assemblyPath);

          // Each stored entry gives back the next plugin of its assembly that is not listed yet.
          foreach (CPlugin plugin in plugins)
          {
            if (PluginsCollection.Contains(plugin))
              continue;

            plugin.IsLoaded = isLoaded;
            PluginsCollection.Add(plugin);
            break;
          }
        }

        // Validation runs once all entries are restored, so the stored enabled flags are checked
        // together, and only plugins that still pass are initialised.
        ValidatePluginsCollection();

        foreach(CPlugin plugin in PluginsCollection)
          if (plugin.IsLoaded)
            plugin.Initialize();
      }
    }
  }
}
