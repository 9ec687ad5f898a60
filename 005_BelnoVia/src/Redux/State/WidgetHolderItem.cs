/*
 * Pairs a widget id with its content state; the reducer finds entries by Id in the all-widgets
 * list and swaps in copies whose Content.Model is new.
 */
using OptoProductModuleApi.Dtos;

using GeneralModuleUi.Dto;

namespace BelnoVia.Redux.State
{
    public class WidgetHolderItem : AbstractCopy<WidgetHolderItem>
    {
        public WidgetHolderItem(WidgetId id, WidgetContentState content)
        {
            Id = id;
            Content = content;
        }

        public WidgetId Id { get; set; }

        public WidgetContentState Content { get; set; }
    }
}
