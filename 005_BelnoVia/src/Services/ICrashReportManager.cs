/*
 * Contract with one call that sets up the listeners for crash reporting.
 */
namespace BelnoVia.Services
{
    public interface ICrashReportManager
    {
        void InitializeListeners();
    }
}
