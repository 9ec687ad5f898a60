/*
 * Base for widget view models hosted by the platform. RegisterElectronicProductType stores the
 * electronic type and the product type together in the two public properties. PostCreatingWidget
 * is an empty virtual hook that subclasses may override.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Mvvm.Platform{
    public abstract class AbstractPlatformWidgetViewModel<TViewExecutor, TModel, TViewModel> :
        AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>, IPlatformWidgetViewModel 
        where TViewExecutor : IWidgetViewExecutor<TModel>
        where TModel : AbstractWidgetModel
        where TViewModel : AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>{
        
        public ElectronicType ElectronicType { get; set; }
        public ProductType ProductType { get; set; }

        public void RegisterElectronicProductType(ElectronicType electronicType, ProductType productType){
            ElectronicType = electronicType;
            ProductType = productType;
        }

        public virtual void PostCreatingWidget(){
            
        }

    }
}
