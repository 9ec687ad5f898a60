/*
 * Selector contract that derives a WidgetWrapperModel from ReduxState for one widget wrapper.
 */
using GeneralModuleUi;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Redux;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Reducers;
using BelnoVia.Redux.State;
using BelnoVia.Systems.UiDeviceSystems;
using Prism.Unity;

namespace BelnoVia.Redux.Selectors
{
    public interface IWidgetWrapperSelector : ISelector<WidgetWrapperModel, ReduxState>
    {
        /// <summary>
        /// Settable id telling this selector which wrapper's model it serves.
        /// </summary>
        WidgetWrapperId Id { get; set; }
    }
}
