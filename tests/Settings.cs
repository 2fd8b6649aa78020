// The scripts share static state (the scene, PlayerPrefs, every instance): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
