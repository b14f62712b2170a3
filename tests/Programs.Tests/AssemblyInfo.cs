using Xunit;

// The programs work in the current directory, which the tests point at a folder of their own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
