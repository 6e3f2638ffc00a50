using Xunit;

// The program keeps its running project, screen and settings in static members: the test classes
// run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
