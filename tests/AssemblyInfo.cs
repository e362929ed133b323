using Xunit;

// the stand-ins keep one scene for the process: tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]
