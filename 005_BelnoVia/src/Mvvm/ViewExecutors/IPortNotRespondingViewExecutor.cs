using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;

namespace BelnoVia.Mvvm.ViewExecutors
{
    /// <summary>
    /// Links the executor to its model type; it declares nothing more.
    /// </summary>
    public interface IPortNotRespondingViewExecutor : IViewExecutor<PortNotRespondingModel>
    {
    }
}
