using Xunit;

// The screens share the series of the driver and the capacity file beside it: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
