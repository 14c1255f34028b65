using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DbCollection;
using DraroVel;
using Xunit;

namespace Raldevel.Tests
{
    /// <summary>
    /// Issue 7: the settings dictionary over the XPO "Dictionary" table, the settings objects that
    /// load and save through it, the exception message box, and the small shared classes.
    /// </summary>
    [Collection("Store")]
    public class SharedClassesTests
    {
        [Fact]
        public void DictionaryClusterIsSavedUpdatedAndDeleted()
        {
            CDataDictionaryXpo dictionary = CDataDictionaryXpo.Instance;
            dictionary.SaveCluster("Tests.Cluster", new Dictionary<string, string> { { "a", "1" }, { "b", "2" } });
            dictionary.SaveCluster("Tests.Cluster", new Dictionary<string, string> { { "a", "9" }, { "c", "3" } });

            Dictionary<string, string> loaded = dictionary.LoadCluster("Tests.Cluster");
            Assert.Equal(2, loaded.Count);
            Assert.Equal("9", loaded["a"]);
            Assert.Equal("3", loaded["c"]);

            dictionary.DeleteCluster("Tests.Cluster");
            Assert.Empty(dictionary.LoadCluster("Tests.Cluster"));
        }

        [Fact]
        public void SettingsObjectIsSavedAndReadBack()
        {
            CMiscSettings settings = new CMiscSettings();
            settings.ProxyAddress = "proxy.test:8080";
            settings.CachesLoaderDelta = 42;
            settings.SaveSettings();

            // A new settings object loads what is stored in its constructor (CSettingsSimple).
            CMiscSettings loaded = new CMiscSettings();
            Assert.Equal("proxy.test:8080", loaded.ProxyAddress);
            Assert.Equal(42, loaded.CachesLoaderDelta);
        }

        [Fact]
        public void ExceptionMessageBoxShowsTheMessageAndTheDetails()
        {
            Exception exception = new InvalidOperationException("Outer problem", new ArgumentException("inner detail"));
            using (frmExceptionMessageBox form = new frmExceptionMessageBox(exception, "The price must be a positive number.", MessageBoxIcon.Error))
            {
                Assert.Same(exception, form.Exception);
                Assert.False(form.DetailsVisible);
                form.DetailsVisible = true;
                Assert.True(form.DetailsVisible);
            }
            using (Form form = new DraroVel.Validation.frmException(exception))
                Assert.Equal("Exception", form.Text);
            Assert.NotNull(CFormsFactory.Instance.StandardIcon);
        }
    }
}
