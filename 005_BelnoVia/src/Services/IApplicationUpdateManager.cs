/*
 * Contract with a single call that checks for an application update.
 */
namespace BelnoVia.Services
{
    public interface IApplicationUpdateManager
    {
        void CheckForUpdate();
    }
}
