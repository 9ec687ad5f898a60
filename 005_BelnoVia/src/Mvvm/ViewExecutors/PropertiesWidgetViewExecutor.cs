/*
 * Shows properties and an image for one widget's electronic or product. The widget starts with an
 * empty model; LoadProperties then fills both parts, using the managers and a module image
 * resolved by electronic type, and propagates the model.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using GeneralModuleUi.Device;
using BelnoVia.Mvvm.Models;
using EvmeVo.Services;
using CylaTo.Module;
using Unity;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public class PropertiesWidgetViewExecutor : AbstractWidgetViewExecutor<PropertiesWidgetModel>,
            IPropertiesWidgetViewExecutor
    {
        private IElectronicsManager _electronicsManager;
        private IPlatformContextResolver _contextResolver;
        private IProductManager _productManager;

        [Dependency]
        public IProductManager ProductManager
        {
            set { _productManager = value; }
        }

        [Dependency]
        public IElectronicsManager ElectronicsManager
        {
            set { _electronicsManager = value; }
        }

        /// <summary>
        /// Starts with an empty list and no image, so Model exists before the first load.
        /// </summary>
        public override void PostConstructor()
        {
            Model = new PropertiesWidgetModel(ImmutableList<KeyValuePair<string, string>>.Empty, null);
        }

        [Dependency]
        public IPlatformContextResolver ContextResolver
        {
            set { _contextResolver = value; }
        }

        public void LoadProperties(ElectronicType electronicType, ProductType productType)
        {
            IModuleImage image = _contextResolver.Resolve<IModuleImage>(electronicType);

            // A widget id of 3001 reads electronic properties; any other id reads product
            // properties, which also need the product id.
            var properties = WidgetId.Id.Id == 3001
                    ? _electronicsManager.GetProperties(WidgetId.ElectronicId, electronicType)
                    : _productManager.GetProperties(WidgetId.ElectronicId
                                    , WidgetId.ProductId, electronicType);

            // The image is cast to a WPF UserControl; any other type throws an
            // InvalidCastException here, before Properties is set.
            Model.Image = (System.Windows.Controls.UserControl) image.GetImage(WidgetId.ElectronicId, electronicType, productType);
            Model.Properties = properties;
            PropagateModelChange(Model);
        }
    }
}
