// The library's singletons and the Unity stand-in's statics are shared by every test.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
