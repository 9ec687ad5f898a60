/*
 * Properties widget executor contract: the generic widget executor for PropertiesWidgetModel plus
 * one call that loads properties for an electronic and product type.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using BelnoVia.Mvvm.Models;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IPropertiesWidgetViewExecutor : IWidgetViewExecutor<PropertiesWidgetModel>
    {
        void LoadProperties(ElectronicType propertiesType, ProductType productType);
    }
}
