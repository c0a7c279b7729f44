// Stand-in for UniRx: ReactiveProperty, Subscribe with a lambda, CombineLatest, Skip and AddTo,
// handing the reactive work on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    /// <summary>Sends its current value to each new subscriber, then every change; an equal value sends nothing.</summary>
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        private readonly BehaviorSubject<T> subject;

        public ReactiveProperty(T initialValue = default) => subject = new BehaviorSubject<T>(initialValue);

        public T Value
        {
            get => subject.Value;
            set
            {
                if (!EqualityComparer<T>.Default.Equals(subject.Value, value))
                {
                    subject.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);

        public void Dispose()
        {
            subject.OnCompleted();
            subject.Dispose();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Observable.Skip(source, count);

        public static IObservable<TResult> CombineLatest<TLeft, TRight, TResult>(this IObservable<TLeft> left, IObservable<TRight> right, Func<TLeft, TRight, TResult> selector) =>
            Observable.CombineLatest(left, right, selector);
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes the item when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            component.gameObject.disposables.Add(disposable);
            return disposable;
        }
    }
}
