/*
 * Contract for a keyed registry: register, look up one or all values, and unregister one or every
 * entry.
 */
using System.Collections.Generic;

namespace GeneralModuleUi.Holders {
    public interface IHolder<in TKey, TValue> {
        TValue Get(TKey electronicId);
        IList<TValue> GetAll();

        void Unregister(TKey electronicId);
        void UnregisterAll();
        void Register(TKey electronicId, TValue specificController);
    }
}
