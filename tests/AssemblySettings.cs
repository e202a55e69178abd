// Windows Forms under Mono drives one display connection: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
