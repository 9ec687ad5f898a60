/*
 * Pairs a context-menu action's display name with an integer id; both stay settable after
 * construction.
 */
namespace GeneralModuleUi.Mvvm.Module.Model
{
    public class ActionButtonContextMenuItem
    {
        public int Id { get; set; }

        public string ActionName { get; set; }

        public ActionButtonContextMenuItem(string actionName, int id)
        {
            ActionName = actionName;
            Id = id;
        }
    }
}
