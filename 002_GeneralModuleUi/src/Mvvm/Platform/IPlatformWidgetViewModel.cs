/*
 * Widget view model that also receives the electronic and product type and a hook after the widget
 * is created.
 */
using OptoProductModuleApi.Dtos;
using GeneralModuleUi.Mvvm.Module.ViewModel;

namespace GeneralModuleUi.Mvvm.Platform {
    public interface IPlatformWidgetViewModel : IWidgetViewModel {
        void RegisterElectronicProductType(ElectronicType electronicType, ProductType productType);

        void PostCreatingWidget();
    }
}
