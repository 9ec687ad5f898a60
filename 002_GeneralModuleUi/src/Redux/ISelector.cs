/*
 * Projects a model of type TModel out of a root state.
 */
namespace GeneralModuleUi.Redux {
    public interface ISelector<out TModel, in TRootState> {
        TModel SelectModel(TRootState state);
    }
}
