/*
 * Describes one widget placed on a dashboard: its wrapper id, label, integer position, size,
 * content state and related system. Reducers locate it by WidgetWrapperId.WidgetId and replace it
 * with a copy whose Content holds the new model.
 */
using GeneralModuleUi.Dto;
using BelnoVia.Dto;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class WidgetWrapperState : AbstractCopy<WidgetWrapperState>
    {
        public WidgetWrapperId WidgetWrapperId { get; set; }

        public string OriginalLabel { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public WidgetContentState Content { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
        
        public SystemState RelatedSystem { get; set; }

        /// <summary>
        /// Width and height come before content here, an order different from the property
        /// declarations.
        /// </summary>
        public WidgetWrapperState(WidgetWrapperId widgetWrapperId,  string originalLabel, int left, int top, double width, double height, WidgetContentState content, SystemState relatedSystem )
        {
            WidgetWrapperId = widgetWrapperId;
            OriginalLabel = originalLabel;
            Left = left;
            Top = top;
            Content = content;
            Width = width;
            Height = height;
            RelatedSystem = relatedSystem;
        }
    }
}
