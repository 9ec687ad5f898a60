using GeneralModuleUi.Holders;
using GenICamGardasoftSetup.Module;
using OptoProductModuleApi.Dtos;

namespace GenICamGardasoftSetup.Holders
{
    /// <summary>
    /// Maps each setup id to its combined controller; storage and lookup rules come from
    /// AbstractHolder.
    /// </summary>
    public class GenICamGardasoftSetupControllerHolder : AbstractHolder<EntityId, IGenICamGardasoftController>, IGenICamGardasoftSetupControllerHolder
    {
        /// <summary>
        /// Gets the plugin controller.
        /// </summary>
        /// <param name="electronicsId">The electronics id.</param>
        /// <returns>The plugin controller.</returns>
        public IGenICamGardasoftController GetController(EntityId electronicsId)
        {
            // Looks up by the id the resolver registered under, which is the setup id.
            return Get(electronicsId);
        }
    }
}
