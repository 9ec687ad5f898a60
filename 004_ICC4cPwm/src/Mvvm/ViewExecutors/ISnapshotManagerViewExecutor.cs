/*
 * Contract for the snapshot manager widget's executor over SnapshotManagerModel, where snapshots
 * are addressed by integer number.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    /// <summary>
    /// ViewExecutor interface for the snapshot manager Widget.
    /// </summary>
    public interface ISnapshotManagerViewExecutor : IWidgetViewExecutor<SnapshotManagerModel>
    {
        Task ReadValues();

        Task LoadSnapshot(int snapshotNumber);

        /// <summary>
        /// Beyond the snapshot number, the persistence flag is its only extra input.
        /// </summary>
        Task SaveSnapshot(int snapshotNumber, bool persistence);

        void SnapshotNumberChanged(int snapshotNumber);

        void StartupSnapshotNumberChanged(int startupSnapshotNumber);

        Task SetStartupSnapshot(int startupSnapshotNumber);
    }
}
