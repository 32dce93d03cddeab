using Xunit;

// The program keeps its state in statics (ModelData, the settings, the server address): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
