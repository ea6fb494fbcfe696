// The engine stand-in keeps one world: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
