using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DbCollection;
using Log;
using Microsoft.CSharp;
using Plugins;
using Xunit;

namespace Raldevel.Tests
{
    /// <summary>Lists the plugins of the manager after Load, in the domain it runs in.</summary>
    public class PluginsReader
    {
        public static string List()
        {
            return string.Join(",", CPluginsManager.Instance.PluginsCollection.Select(p =>
                (p.Name == "" ? "(no name)" : p.Name) + ":" + p.IsLoaded + ":" + p.Inizialized + ":" + Path.GetFileName(p.AssemblyPath)).OrderBy(t => t));
        }
    }

    /// <summary>Reads the application settings as a new start of the program would.</summary>
    public class SettingsReader : MarshalByRefObject
    {
        public string Read()
        {
            CApplicationSettings s = App.ApplicationSettings;
            return s.CalculationSettings.PathDependentOptionsMonteCarloIterationsNumber + "|" + s.CalculationSettings.CalculationsOptionsMethod
                + "|" + CCalculationsOptions.CalculationsOptionsMethod + "|" + s.ViewSettings.DisplayCtptNickName + "|" + s.MiscSettings.ProxyAddress
                + "|" + s.FormatSettings.Number.DecimalDigits + "|" + DraroVel.Formats.CFormats.Instance.NumberFormat.DecimalDigits
                + "|" + s.AuditSettings.EnableAudit + "|" + App.Db.EnableAudit + "|" + App.Db.LogWritersDelay;
        }
    }

    [Collection("Store")]
    public class SettingsPluginsLogTests
    {
        const string PluginClass = @"
public class {0} : Plugins.CPlugin
{{
    static {0} Instance_;
    public static {0} Instance {{ get {{ if (Instance_ == null) Instance_ = new {0}(); return Instance_; }} }}
    {0}() {{ Name_ = ""{1}""; Description_ = ""Built by the tests""; ApplicationsList.Add(""{2}""); }}
}}";

        static string Plugin(string className, string name, string application)
        {
            return string.Format(PluginClass, className, name, application);
        }

        /// <summary>Compiles the sources into the file, against the project's library (and its stand-ins).</summary>
        static void Compile(string output, bool exe, params string[] sources)
        {
            CompilerParameters cp = new CompilerParameters();
            cp.OutputAssembly = output;
            cp.GenerateExecutable = exe;
            cp.ReferencedAssemblies.Add("System.dll");
            cp.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            cp.ReferencedAssemblies.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Raldevel.dll"));
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                CompilerResults r = provider.CompileAssemblyFromSource(cp, sources);
                Assert.False(r.Errors.HasErrors, string.Join("\n", r.Errors.Cast<CompilerError>().Select(e => e.ToString())));
            }
        }

        static string NewFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Closes the message boxes the code shows while the test waits on it, keeping their text.</summary>
        static Timer CloseDialogs(List<string> texts)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    texts.Add(string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text).Concat(new[] { f.Text })));
                    f.Close();
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void PluginsInTheProgramFolderAreLoadedListedAndReadBackAtTheNextStart()
        {
            // A program folder: the library, its stand-ins, two plugin assemblies (the second holds a
            // plugin that validation refuses) and a host program, which loads the plugins, closes the
            // refusal's message box, lists them and saves the list; its store is a file beside it.
            string folder = NewFolder("plugins-program");
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                string file = Path.GetFileName(dll);
                if (!file.StartsWith("xunit") && !file.StartsWith("Microsoft.VisualStudio") && !file.StartsWith("Microsoft.TestPlatform") && !file.StartsWith("Raldevel.Tests"))
                    File.Copy(dll, Path.Combine(folder, file));
            }
            Compile(Path.Combine(folder, "TestPlugin.dll"), false,
                Plugin("TestPlugin", "Test Plugin", "PLaNETa"), Plugin("OtherPlugin", "Other Plugin", "Other"));
            Compile(Path.Combine(folder, "Second.dll"), false,
                Plugin("SecondPlugin", "Second Plugin", "PLaNETa"), Plugin("NamelessPlugin", "", "PLaNETa"));
            Compile(Path.Combine(folder, "Host.exe"), true, @"
public static class Host
{
    public static void Main()
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += delegate { foreach (System.Windows.Forms.Form f in new System.Collections.ArrayList(System.Windows.Forms.Application.OpenForms)) f.Close(); };
        timer.Start();
        Plugins.CPluginsManager.Instance.ApplicationName = ""PLaNETa"";
        Plugins.CPluginsManager.Instance.Load();
        foreach (Plugins.CPlugin p in Plugins.CPluginsManager.Instance.PluginsCollection)
            System.Console.WriteLine(p.Name + "":"" + p.IsLoaded + "":"" + p.Inizialized + "":"" + System.IO.Path.GetFileName(p.AssemblyPath));
        Plugins.CPluginsManager.Instance.Save();
    }
}");
            File.WriteAllText(Path.Combine(folder, "Host.exe.config"),
                "<configuration><appSettings><add key=\"XPO.ConnectionString\" value=\"XpoProvider=InMemoryDataStore;Data Source=Plugins.xml\" /></appSettings></configuration>");

            Func<string> run = () =>
            {
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Host.exe") + "\"");
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                start.RedirectStandardError = true;
                start.WorkingDirectory = folder;
                using (Process p = Process.Start(start))
                {
                    string output = p.StandardOutput.ReadToEnd();
                    string errors = p.StandardError.ReadToEnd();
                    Assert.True(p.WaitForExit(60000));
                    Assert.True(p.ExitCode == 0, errors);
                    return string.Join(",", output.Trim().Split('\n').Select(l => l.Trim()).OrderBy(l => l));
                }
            };
            // First start: the folder is scanned. Next start: the stored list is read back, each
            // plugin once with its own flag, and saved again with as many entries.
            const string listed = ":False:False:Second.dll,Second Plugin:True:True:Second.dll,Test Plugin:True:True:TestPlugin.dll";
            Assert.Equal(listed, run());
            string saved = File.ReadAllText(Path.Combine(folder, "Plugins.xml"));
            Assert.Contains("Plugins.CPersistentPluginsManager", saved);
            Assert.Equal(listed, run());
            Assert.Equal(saved, File.ReadAllText(Path.Combine(folder, "Plugins.xml")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PluginFailingValidationIsShownAndStaysUnloaded()
        {
            string folder = NewFolder("plugins-" + new string('p', 120));
            Compile(Path.Combine(folder, "Good.dll"), false, Plugin("GoodPlugin", "Good Plugin", "PLaNETa"));
            Compile(Path.Combine(folder, "Nameless.dll"), false, Plugin("NamelessPlugin", "", "PLaNETa"));
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "not an assembly");

            CPluginsManager manager = CPluginsManager.Instance;
            manager.ApplicationName = "PLaNETa";
            List<string> shown = new List<string>();
            Timer timer = CloseDialogs(shown);
            try
            {
                manager.LoadAllPluginsFromFolder(folder);
            }
            finally
            {
                timer.Stop();
            }
            Assert.Equal("(no name):False:False:Nameless.dll,Good Plugin:True:True:Good.dll", PluginsReader.List());
            Assert.Contains(shown, t => t.Contains("Name must be not empty"));
            manager.PluginsCollection.Clear();
        }

        [Fact]
        public void ApplicationSettingsAreEditedAppliedSavedAndReadBackAfterReopen()
        {
            CApplicationSettings settings = App.ApplicationSettings;
            CApplicationSettings before = (CApplicationSettings)settings.Clone();
            try
            {
                settings.CalculationSettings.PathDependentOptionsMonteCarloIterationsNumber = 4321;
                settings.CalculationSettings.CalculationsOptionsMethod = enmCalculationsOptionsMethod.WebCab;
                settings.ViewSettings.DisplayCtptNickName = true;
                settings.MiscSettings.ProxyAddress = "http://proxy.test:3128/";
                settings.FormatSettings.Number.DecimalDigits = 5;
                settings.AuditSettings.EnableAudit = true;
                settings.AuditSettings.LogWritersDelay = 1234;
                // Edits reach the program only when applied.
                Assert.False(App.Db.EnableAudit);
                settings.ApplySettings();
                Assert.Equal("4321|WebCab|WebCab|True|http://proxy.test:3128/|5|5|True|True|1234", new SettingsReader().Read());

                settings.SaveSettings();
                Assert.Equal("4321|WebCab|WebCab|True|http://proxy.test:3128/|5|5|True|True|1234",
                    ReopenedStore.Run<SettingsReader>(r => r.Read()));

                // Audit switched off again through its settings, and so read back.
                settings.AuditSettings.EnableAudit = false;
                settings.AuditSettings.ApplySettings();
                settings.AuditSettings.SaveSettings();
                Assert.False(App.Db.EnableAudit);
                Assert.EndsWith("|False|False|1234", ReopenedStore.Run<SettingsReader>(r => r.Read()));
            }
            finally
            {
                settings.Read(before);
                settings.ApplySettings();
                settings.SaveSettings();
            }
        }

        [Fact]
        public void SettingsAreShownWithApplyAndRestoreResetAndReadBackFromACopy()
        {
            CApplicationSettings settings = App.ApplicationSettings;
            using (Form form = new Settings.frmObject(settings.MiscSettings, false, true, false))
            {
                form.Show();
                Assert.Equal(new[] { true, true }, form.Controls.Cast<Control>().Where(c => c.Text == "Apply" || c.Text == "Restore").Select(c => c.Visible));
            }
            // A sorted view shows the object's new values when it is refreshed.
            StructuredProducts.CPoint point = new StructuredProducts.CPoint(1, 10);
            DevExpress.XtraVerticalGrid.VGridControl grid = new DevExpress.XtraVerticalGrid.VGridControl();
            Settings.CPropertiesVgView sorted = new Settings.CPropertiesVgView(grid, point, null, false, true);
            point.Y = 30;
            sorted.SetView(true);
            Assert.Equal(30.0, CalculatorGridTests.Find(grid.Rows, "Y").Properties.Value);
            settings.ResetSettings();
            CApplicationSettings before = (CApplicationSettings)settings.Clone();
            int digits = settings.FormatSettings.Number.DecimalDigits;
            try
            {
                settings.FormatSettings.Number.DecimalDigits = digits + 2;
                settings.ApplySettings();
                settings.Read(before);
                Assert.Equal(digits, settings.FormatSettings.Number.DecimalDigits);
                Assert.Equal(digits, before.FormatSettings.Number.DecimalDigits);
            }
            finally
            {
                settings.Read(before);
                settings.ApplySettings();
            }
        }

        [Fact]
        public void LogItemsTellTheOperationTheirOutcomeAndTheMethodsCalled()
        {
            CLogItemDbCollection item = new CLogItemDbCollection("", 42, enmOperation.Delete);
            item.Caller = "Assets";
            item.ObjectsAffected = 3;
            item.StartDateTime = new DateTime(2024, 1, 1, 10, 0, 0);
            item.EndDateTime = new DateTime(2024, 1, 1, 10, 0, 2);
            string failed = item.Message;
            item.Successful = true;
            Assert.StartsWith("Assets: Delete: " + Strings.Ok + ": ", item.Message);
            Assert.StartsWith("Assets: Delete: " + Strings.Failed + ": ", failed);
            Assert.Contains(string.Format(Strings.Count, 3), item.Message);
            Assert.Contains(string.Format(Strings.Duration, 2000.0), item.Message);
            Assert.EndsWith("42", item.Message);
            Assert.Equal(item.EndDateTime, item.Date);

            COperationLogSimple log = new COperationLogSimple();
            log.MethodStart("Price", new[] { "Spot" }, 100, 0.2);
            log.MethodEnd("Price");
            COperationLogSimple all = new COperationLogSimple();
            all.Add(log);
            Assert.Equal(new[] { "Price started with parameters (Spot = 100,<No Name> = 0.2).", "Price ended." }, all.Items);
        }
    }
}
