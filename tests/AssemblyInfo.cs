// The editor and the stand-in keep static state (open documents, system variables, the class
// table), so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
