/*
 * Empty model class; its constructor takes no arguments and sets nothing.
 */
namespace BelnoVia.Mvvm.Models
{
    public class DialogInputModel
    {
        public DialogInputModel()
        {
        }
    }
}
