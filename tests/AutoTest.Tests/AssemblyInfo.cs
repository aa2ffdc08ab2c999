// The tests share the current directory and CLearner.QB, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
