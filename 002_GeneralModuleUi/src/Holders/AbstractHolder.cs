/*
 * Keyed registry backed by a ConcurrentDictionary used through IDictionary. Get returns the
 * default value for an unknown key, Unregister ignores missing keys, and UnregisterAll empties the
 * registry.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace GeneralModuleUi.Holders {
    public abstract class AbstractHolder<TKey, TValue> : IHolder<TKey, TValue> {
        private readonly IDictionary<TKey, TValue> _electronicsProducts = new ConcurrentDictionary<TKey, TValue>();

        public TValue Get(TKey electronicId) {
            if (_electronicsProducts.ContainsKey(electronicId)) {
                return _electronicsProducts[electronicId];
            }

            return default(TValue);
        }

        public IList<TValue> GetAll() {
            return _electronicsProducts.Values.ToList();
        }

        public void Unregister(TKey electronicId) {
            if (_electronicsProducts.ContainsKey(electronicId)) {
                _electronicsProducts.Remove(electronicId);
            }
        }

        public void UnregisterAll() {
            _electronicsProducts.Clear();
        }

        public void Register(TKey electronicId, TValue specificController) {
            // Add through IDictionary throws ArgumentException when the key is already present, so
            // an entry must be unregistered before it is registered again.
            _electronicsProducts.Add(electronicId, specificController);
        }
    }
}
