/*
 * Minimal contract for a component that needs a single Initialize step.
 */
namespace BelnoVia.Services
{
    public interface IInitializationManager
    {
        void Initialize();
    }
}
