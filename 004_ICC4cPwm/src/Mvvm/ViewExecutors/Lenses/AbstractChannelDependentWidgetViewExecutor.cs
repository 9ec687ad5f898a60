/*
 * Base for widget executors that carry an input-system channel and classify their widget's product
 * from its type string, using the WidgetId supplied by the base executor.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    public abstract class AbstractChannelDependentWidgetViewExecutor<TModel> : AbstractWidgetViewExecutor<TModel>
        where TModel : AbstractWidgetModel
    {
        /// <summary>
        /// Holds the input-system channel for this widget. It can be assigned directly or through
        /// SetChannel.
        /// </summary>
        public EIcc4CInputSystemChannel Channel { get; set; }


        #region PUBLIC AND OVERRIDED METHODS

        public void SetChannel(EIcc4CInputSystemChannel channel)
        {
            Channel = channel;
        }

        public bool IsUnknownDevice()
        {
            // Returns true only for an exact, case-sensitive match of the product type string.
            return WidgetId.ProductProperties.Type.Type.Equals("Unknown device (ICC-4c)");
        }

        public bool IsXpr()
        {
            // Tests whether the product type appears in the product constants' Xprs collection.
            return OptoProductModuleApiConstants.Products.Icc4CPwm.Xprs.Contains(WidgetId.ProductProperties.Type
                .Type);
        }

        #endregion
    }
}
