namespace BelnoVia.Services
{
    /// <summary>
    /// Opens the error dialogs for the errors the port polling detects.
    /// </summary>
    public interface IErrorDialogTriggerManager : IInitializationManager
    {
    }
}
