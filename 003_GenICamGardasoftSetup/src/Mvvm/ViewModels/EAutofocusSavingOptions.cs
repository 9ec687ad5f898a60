/*
 * Selects what an autofocus run saves: nothing, the result, or every image.
 */
namespace GenICamGardasoftSetup.Mvvm.ViewModels
{
    public enum EAutofocusSavingOptions
    {
        None,
        SaveResult,
        SaveAllImages,
    }
}
