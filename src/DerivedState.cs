/*
 * Wraps a ReactiveState that is overwritten with the selector's result each time the source emits,
 * so subscribers get the current derived value at once and then only changes. Dispose ends the
 * source subscription before disposing the stored state.
 */
using System;
using UniRx;
using UnityEngine;

[Serializable]
public sealed class DerivedState<TOut, TIn> : IObservable<TOut>, IDisposable
{
    private readonly ReactiveState<TOut> val;
    private readonly IDisposable subscription;

    public DerivedState(IObservable<TIn> source, Func<TIn, TOut> selector, TOut initial = default)
    {
        this.val = new ReactiveState<TOut>(initial);
        // Equal selector results are dropped by ReactiveState, so mapping 3 and then 4 to the same
        // output notifies once.
        this.subscription = source.Subscribe(v => val.Value = selector(v));
    }

    public TOut Value => val.Value;

    public IDisposable Subscribe(IObserver<TOut> observer)
    {
        observer.OnNext(val.Value);
        // The state replays its current value on subscribe; it was sent just above.
        return val.Skip(1).Subscribe(observer);
    }

    public void Dispose()
    {
        subscription.Dispose();
        val.Dispose();
    }
}
