using Xunit;

// The test classes share the program's singletons (CommonUtilities' session and selected import type):
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
