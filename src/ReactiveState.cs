/*
 * Wraps a UniRx ReactiveProperty so that writing an equal value is ignored and every subscriber
 * receives the current value first, then each later change. Dispose releases the inner property.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

[Serializable]
public sealed class ReactiveState<T> : IObservable<T>, IDisposable
{
    private readonly ReactiveProperty<T> val;

    public ReactiveState(T initialValue = default)
    {
        this.val = new ReactiveProperty<T>(initialValue);
    }

    public T Value
    {
        get => val.Value;
        
        set
        {
            // Uses the default comparer: writing 5 over 5 sends nothing.
            if (EqualityComparer<T>.Default.Equals(this.val.Value, value)) return;
            this.val.Value = value;
        }
    }

    public IDisposable Subscribe(IObserver<T> observer)
    {
        observer.OnNext(val.Value);
        // The property replays its current value on subscribe; it was sent just above.
        return val.Skip(1).Subscribe(observer);
    }

    public void Dispose()
    {
        val.Dispose();
    }
}
