// Mono (the CI runtime) crashes now and then when test classes start side by side; they run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
