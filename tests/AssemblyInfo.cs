using Xunit;

// The engine stand-in and the managers keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
