using Xunit;

// SocketHelper's connector and GameState's reply list are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
