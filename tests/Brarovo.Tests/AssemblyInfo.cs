using Xunit;

// WinForms under Mono runs on one UI thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
