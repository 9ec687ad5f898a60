using System.Collections.Generic;
using System.Collections.Immutable;
using System.Windows.Controls;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;

namespace BelnoVia.Mvvm.ViewModel
{
    /// <summary>
    /// The properties of the electronic or product the widget was opened for, with its image.
    /// </summary>
    public class PropertiesWidgetViewModel : AbstractPlatformWidgetViewModel<IPropertiesWidgetViewExecutor, PropertiesWidgetModel, PropertiesWidgetViewModel>
    {
        private ImmutableList<KeyValuePair<string, string>> _properties;
        private UserControl _image;

        public ImmutableList<KeyValuePair<string, string>> Properties
        {
            get => _properties;
            set => SetProperty(ref _properties, value);
        }

        public UserControl Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public override void PostCreatingWidget()
        {
            // This only asks for the load; Properties and Image are set only in
            // OnViewExecutorChange.
            ViewExecutorModule.LoadProperties(ElectronicType, ProductType);
        }

        public override void OnViewExecutorChange(PropertiesWidgetModel model)
        {
            // A null model leaves the current properties and image as they were.
            if (model == null)
            {
                return;
            }

            Properties = model.Properties;
            Image = model.Image;
        }
    }
}
