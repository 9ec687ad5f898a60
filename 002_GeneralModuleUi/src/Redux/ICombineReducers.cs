/*
 * Applies an action to a root state through registered reducers, which are registered per
 * electronic type.
 */
using global::Redux;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Redux {
    public interface ICombineReducers<TRootState> {
        TRootState Execute(TRootState state, IAction originalAction);

        void RegisterReducers(ElectronicType electronicId);
    }
}
