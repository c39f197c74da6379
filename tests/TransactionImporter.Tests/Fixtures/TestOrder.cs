using System.Windows.Forms;
using Xunit;

// The test classes share the program's singletons (CommonUtilities' session and selected import type):
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TransactionImporter.Tests.Fixtures
{
    /// <summary>
    /// Every test class is in this collection: the program's start, with its licence check (the main
    /// window's constructor), runs once before the first test, so the tests begin behind it.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<LicenceCheck>
    {
    }

    /// <summary>The licence check of the program's start; an expired trial ends the test run.</summary>
    public sealed class LicenceCheck
    {
        public LicenceCheck()
        {
            using (new MainWindow())
            {
            }
            Application.DoEvents();
        }
    }
}
