using Xunit;

// Tests point the shared server and upload hosts at their own local listeners, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
