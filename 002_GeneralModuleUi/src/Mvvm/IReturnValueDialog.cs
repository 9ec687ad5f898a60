/*
 * Lets a dialog expose a typed result; covariant in the result type.
 */
namespace GeneralModuleUi.Mvvm {
    public interface IReturnValueDialog<out TReturnValue> {
        TReturnValue Result { get; }
    }
}
