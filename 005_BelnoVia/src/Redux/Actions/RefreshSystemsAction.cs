using GeneralModuleUi.Device;
using System.Collections.Generic;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Replaces the systems listed for the selected electronic and product.
    /// </summary>
    public class RefreshSystemsAction : IAction
    {
        public RefreshSystemsAction(IList<IUiDeviceSystem> systems)
        {
            Systems = systems;
        }

        public IList<IUiDeviceSystem> Systems { get; }
    }
}
