// The program's settings are process-wide singletons saved as files under the working directory;
// test classes that save and read them must not run at the same time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
