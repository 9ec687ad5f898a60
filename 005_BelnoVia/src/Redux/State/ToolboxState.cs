/*
 * Groups the toolbox panel's settings with its three sections (electronics, products and systems)
 * into one state object.
 */
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class ToolboxState : AbstractCopy<ToolboxState>
    {
        
        public ToolboxPropertiesState ToolboxProperties { get; set; }
        public ElectronicsState Electronics { get; set; }
        public ProductsState Products { get; set; }
        public DeviceSystemsState Systems { get; set; }
        
        /// <summary>
        /// The toolbox argument becomes ToolboxProperties. Each section is stored by reference,
        /// exactly as passed.
        /// </summary>
        public ToolboxState(ToolboxPropertiesState toolbox, ElectronicsState electronics, ProductsState products, DeviceSystemsState systems)
        {
            ToolboxProperties = toolbox;
            Electronics = electronics;
            Products = products;
            Systems = systems;
        }
    }
}
