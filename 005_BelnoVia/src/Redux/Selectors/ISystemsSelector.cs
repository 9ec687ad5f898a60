using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    /// <summary>
    /// Selects this model from the store; it adds no members.
    /// </summary>
    public interface ISystemsSelector : ISelector<SystemsModel, ReduxState>
    {
    }
}
