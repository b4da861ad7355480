using Xunit;

// Mono's WinForms is not safe for windows on two threads at once: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
