/*
 * Unit tests for ReactiveState and DerivedState: a subscriber gets the current value at once, and
 * after that only values that differ from the last. The assembly attribute here turns off xUnit's
 * parallel runs for the whole assembly, so tests sharing static state such as G and Console output
 * run one at a time.
 */
using System.Collections.Generic;
using UniRx;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StateTests
{
    [Fact]
    public void ReactiveStateSendsOnlyRealChanges()
    {
        var state = new ReactiveState<int>(1);
        var seen = new List<int>();
        state.Subscribe(v => seen.Add(v));
        Assert.Equal(new[] { 1 }, seen);
        seen.Clear();

        state.Value = 1;
        Assert.Empty(seen);
        state.Value = 2;
        Assert.Equal(new[] { 2 }, seen);
    }

    [Fact]
    public void DerivedStateMapsItsSourceAndSkipsEqualResults()
    {
        var source = new ReactiveState<float>(5f);
        // The first value seen is true, worked out from 5, although false is passed as the last
        // argument.
        var canRun = new DerivedState<bool, float>(source, v => v > 0f, false);
        var seen = new List<bool>();
        canRun.Subscribe(v => seen.Add(v));
        Assert.Equal(new[] { true }, seen);
        seen.Clear();

        Assert.True(canRun.Value);
        source.Value = 3f;
        Assert.Empty(seen);
        source.Value = 0f;
        Assert.False(canRun.Value);
        Assert.Equal(new[] { false }, seen);
    }
}
