using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Renames an item: an electronic, a product or a dashboard.
    /// </summary>
    public class RenameItemAction<T> : IAction
    {
        public RenameItemAction(T item, string newName)
        {
            Item = item;
            NewName = newName;
        }

        public T Item { get; }

        public string NewName { get; }
    }
}
