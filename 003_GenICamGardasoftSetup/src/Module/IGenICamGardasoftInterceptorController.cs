namespace GenICamGardasoftSetup.Module
{
    /// <summary>
    /// The setup controller as resolved with interface interception.
    /// </summary>
    public interface IGenICamGardasoftInterceptorController : IGenICamGardasoftController
    {
    }
}
