// Stand-in for Redux.NET (not served by any registry): the members the project calls, written from its callers.
// A store holds one state. Dispatch runs the reducer on it and sends the new state to every
// subscriber. The store is an IObservable<TState>, so callers can use Rx operators on it.
using System;
using System.Collections.Generic;

namespace Redux
{
    /// <summary>Marker for the actions sent to a store.</summary>
    public interface IAction
    {
    }

    /// <summary>Returns the state that follows <paramref name="previousState"/> after <paramref name="action"/>.</summary>
    public delegate TState Reducer<TState>(TState previousState, IAction action);

    public interface IStore<TState> : IObservable<TState>
    {
        IAction Dispatch(IAction action);

        TState GetState();
    }

    public class Store<TState> : IStore<TState>
    {
        private readonly object _lock = new object();
        private readonly Reducer<TState> _reducer;
        private readonly List<IObserver<TState>> _observers = new List<IObserver<TState>>();
        private TState _state;

        public Store(Reducer<TState> reducer, TState initialState)
        {
            _reducer = reducer ?? throw new ArgumentNullException(nameof(reducer));
            _state = initialState;
        }

        /// <summary>
        /// Runs the reducer under the lock, stores the result, then sends it to every subscriber
        /// (outside the lock, from a copy of the subscriber list). Returns the action.
        /// </summary>
        public IAction Dispatch(IAction action)
        {
            TState newState;
            IObserver<TState>[] observers;
            lock (_lock)
            {
                _state = _reducer(_state, action);
                newState = _state;
                observers = _observers.ToArray();
            }

            foreach (var observer in observers)
            {
                observer.OnNext(newState);
            }

            return action;
        }

        public TState GetState()
        {
            lock (_lock)
            {
                return _state;
            }
        }

        /// <summary>Sends the current state to the new observer at once; disposing the result unsubscribes.</summary>
        public IDisposable Subscribe(IObserver<TState> observer)
        {
            if (observer == null) throw new ArgumentNullException(nameof(observer));

            TState current;
            lock (_lock)
            {
                _observers.Add(observer);
                current = _state;
            }

            observer.OnNext(current);
            return new Unsubscriber(this, observer);
        }

        private void Unsubscribe(IObserver<TState> observer)
        {
            lock (_lock)
            {
                _observers.Remove(observer);
            }
        }

        private sealed class Unsubscriber : IDisposable
        {
            private Store<TState> _store;
            private readonly IObserver<TState> _observer;

            public Unsubscriber(Store<TState> store, IObserver<TState> observer)
            {
                _store = store;
                _observer = observer;
            }

            public void Dispose()
            {
                var store = System.Threading.Interlocked.Exchange(ref _store, null);
                store?.Unsubscribe(_observer);
            }
        }
    }
}
