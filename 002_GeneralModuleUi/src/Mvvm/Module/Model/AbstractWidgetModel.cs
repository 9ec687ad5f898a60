/*
 * Base widget model that keeps the widget's context-menu actions as an immutable list.
 */
using System.Collections.Immutable;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Mvvm.Module.Model
{
    public class AbstractWidgetModel: AbstractShallowCloneable
    {
        public ImmutableList<ActionButtonContextMenuItem> ActionList;

        public AbstractWidgetModel(params ActionButtonContextMenuItem[] actionList)
        {
            // Copying into an immutable list detaches it from the caller's array.
            ActionList = actionList.ToImmutableList();
        }
    }
}
