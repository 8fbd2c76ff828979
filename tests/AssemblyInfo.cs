// Tests share the engine's static state (scene, settings, frame loop), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
