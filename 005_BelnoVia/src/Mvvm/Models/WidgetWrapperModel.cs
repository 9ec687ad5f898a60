/*
 * Extends a widget wrapper's state (id, label, position, size, content, related system) with the
 * UserControl that renders it. The second constructor copies each of those fields from an existing
 * WidgetWrapperState and adds the control, so a state can be paired with its UI without listing
 * every field.
 */
using System.Windows.Controls;
using GeneralModuleUi.Dto;
using BelnoVia.Dto;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.Models
{
    public class WidgetWrapperModel : WidgetWrapperState
    {
        public WidgetWrapperModel(
            WidgetWrapperId wrapperId, 
            string originalLabel, 
            int left, 
            int top, 
            double width, 
            double height, 
            WidgetContentState content, 
            SystemState relatedSystem,
            UserControl ui
        ) : base (wrapperId, originalLabel, left, top, width, height, content, relatedSystem)
        {
            Ui = ui;
        }

        public WidgetWrapperModel(WidgetWrapperState wrapperState, UserControl ui) : 
            this(wrapperState.WidgetWrapperId, 
                wrapperState.OriginalLabel, 
                wrapperState.Left, 
                wrapperState.Top, 
                wrapperState.Width, 
                wrapperState.Height, 
                wrapperState.Content, 
                wrapperState.RelatedSystem,
                ui
            )
        {
        }
        
        /// <summary>
        /// Get-only, so the control stays fixed for the model's lifetime.
        /// </summary>
        public UserControl Ui { get; }
    }
}
