/*
 * Exposes a current model, raises OnModelChange with new models, and can be unregistered.
 */
using System;

namespace GeneralModuleUi.Mvvm.Platform {
    public interface IViewExecutor<TModel> {
        event Action<TModel> OnModelChange;

        TModel Model { get; }

        void Unregister();
    }
}
