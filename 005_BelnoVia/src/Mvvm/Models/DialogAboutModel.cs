/*
 * Holds no state; the About dialog's view executor uses it as its model type.
 */
namespace BelnoVia.Mvvm.Models
{
    public class DialogAboutModel
    {
        public DialogAboutModel()
        {
        }
    }
}
