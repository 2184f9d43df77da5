/*
 * Stand-in for UniRx. Its operators come from System.Reactive (named in the build file); this adds
 * only what System.Reactive lacks and the scripts call: the serializable bool property, DelayFrame
 * on the engine's frame loop, DoOnSubscribe, AddTo a component, and the one-argument Subscribe for
 * files that do not import System.
 */
using System;
using System.Reactive.Disposables;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public class BoolReactiveProperty
    {
        [SerializeField] bool value;

        public bool Value { get => value; set => this.value = value; }
    }

    public static class UniRxExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);

        public static IObservable<T> DoOnSubscribe<T>(this IObservable<T> source, Action onSubscribe) =>
            Observable.Defer(() =>
            {
                onSubscribe();
                return source;
            });

        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) =>
            Observable.Create<T>(observer => System.ObservableExtensions.Subscribe(source,
                value => Engine.AfterFrames(frameCount, () => observer.OnNext(value)),
                observer.OnError,
                () => Engine.AfterFrames(frameCount, observer.OnCompleted)));

        /// <summary>Disposed when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            var trigger = component.GetComponent<ObservableDestroyTrigger>() ?? component.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }
}

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly CompositeDisposable disposables = new CompositeDisposable();

        void OnDestroy() => disposables.Dispose();
    }
}
