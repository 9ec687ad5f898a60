/*
 * Holds the snapshot manager widget's snapshot count and selected snapshot number.
 */
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class SnapshotManagerModel : AbstractWidgetModel
    {
        public SnapshotManagerModel(ActionButtonContextMenuItem[] actionList,
            int numberOfSnapshots, int snapshotNumber) : base(actionList)
        {
            NumberOfSnapshots = numberOfSnapshots;
            SnapshotNumber = snapshotNumber;
            // Starts equal to SnapshotNumber but is a separate property, so it keeps the first
            // selection when SnapshotNumber later changes.
            StartupSnapshotNumber = snapshotNumber;
        }

        public int NumberOfSnapshots { get; set; }

        public int SnapshotNumber { get; set; }

        public int StartupSnapshotNumber { get; set; }
    }
}
