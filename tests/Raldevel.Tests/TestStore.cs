using System;
using System.IO;
using Xunit;

// Windows, modal dialogs and the shared random generator of the Monte Carlo engines don't mix across
// threads: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Raldevel.Tests
{
    /// <summary>
    /// Tests that touch the object store run one at a time, on a store file that starts empty.
    /// </summary>
    [CollectionDefinition("Store")]
    public class StoreCollection : ICollectionFixture<TestStore>
    {
    }

    public class TestStore
    {
        public static readonly string FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RaldevelTests.xml");

        public TestStore()
        {
            if (File.Exists(FileName))
                File.Delete(FileName);
        }
    }
}
