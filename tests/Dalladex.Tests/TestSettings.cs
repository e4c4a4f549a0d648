using Xunit;

// The tests share one MariaDB database, one smart card, the Features singleton and the program's data folder, so
// they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
