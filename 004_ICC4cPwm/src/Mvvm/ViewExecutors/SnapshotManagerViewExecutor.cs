using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using ICC4cPwmSdk.Device;
using OptoProductModuleApi.Dtos;
using Unity;
using GeneralModuleUi.Resources;
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
	public class SnapshotManagerViewExecutor : AbstractWidgetViewExecutor<SnapshotManagerModel>,
        ISnapshotManagerViewExecutor
	{
		[Dependency]
		public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        /// <summary>
        /// Parent class constructor
        /// </summary>
        public override void PostConstructor()
        {
	        // The snapshot count starts at 1 and the startup snapshot at 0 until the first read
	        // from the device.
	        Model = new SnapshotManagerModel(
		        new[]
		        {
			        new ActionButtonContextMenuItem(Localization.PersistentSave, EActionItemId.PersistentSave),
			        new ActionButtonContextMenuItem(Localization.MenuItems_ReadValuesFromDevice, EActionItemId.ReadValuesFromDevice),
		        }, 1, 0);
        }

        /// <summary>
        /// Executes the menu item action.
        /// </summary>
        /// <param name="actionItemId">The action item id.</param>
        public override void ExecuteMenuItem(int actionItemId)
        {
	        switch (actionItemId)
	        {
				case EActionItemId.ReadValuesFromDevice:
					ReadValues();
					break;
				case EActionItemId.PersistentSave:
					// Not awaited; the save and its notification finish after the menu handler has
					// returned.
					SaveSnapshot(Model.SnapshotNumber - 1, true);
					break;
	        }
		}

        /// <summary>
        /// Reads the values.
        /// </summary>
        /// <returns></returns>
        public async Task ReadValues()
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
            // The device values are shifted by one before they go into the model, e.g. a device
            // startup index of 0 is shown as 1, so the model holds numbers one higher than the
            // device's.
            Model.NumberOfSnapshots = await Task.Run(() => device.ReadNumberOfAvailableSnapshots() + 1);
            Model.StartupSnapshotNumber = await Task.Run(() => device.ReadStartupSnapshotNumber() + 1);
			PropagateModelChange(Model);
        }

        /// <summary>
        /// Loads the snapshot.
        /// </summary>
        /// <param name="snapshotNumber">The snapshot number.</param>
        /// <returns></returns>
        public async Task LoadSnapshot (int snapshotNumber)
        {
			var device = ControllerHolder.GetController(WidgetId.ElectronicId);
			// The number is passed as received, without the one-step shift that ReadValues
			// applies.
			await Task.Run(() => device.LoadSnapshot(snapshotNumber));
			// The model is propagated without new data; the values loaded into the board are not
			// read back here.
			PropagateModelChange(Model);
		}
        
        /// <summary>
        /// Saves the snapshot.
        /// </summary>
        /// <param name="snapshotNumber">The snapshot number.</param>
        /// <param name="persistence">If set to <c>true</c>, snapshot should be saved to the device's persistent memory. If set to <c>false</c>, just in RAM.</param>
        /// <returns></returns>
        public async Task SaveSnapshot(int snapshotNumber, bool persistence)
        {
			var device = ControllerHolder.GetController(WidgetId.ElectronicId);
            var success = false;
            // The lambda assigns the result to the captured local, which is read only after the
            // await.
            await Task.Run(() => success = device.SaveSnapshot(snapshotNumber));

            if (persistence)
            {
                // Persistence runs even when the save reported failure, and its own outcome is not
                // checked.
                await Task.Run(() =>
                {
                    device.SaveMemoryPersistence();
                });
            }
            
            if (success)
            {
                // The notification reflects only the result of the save step, not the persistence
                // step.
                ShowNotification(Localization.SnapshotSaved, ENotificationType.Success, 5000);
            }
            else
            {
                ShowNotification(Localization.FailedToSaveSnapshot, ENotificationType.Error, 5000);
            }
            PropagateModelChange(Model);
		}

        /// <summary>
        /// Snapshots the number changed.
        /// </summary>
        /// <param name="snapshotNumber">The snapshot number.</param>
        public void SnapshotNumberChanged(int snapshotNumber)
        {
            Model.SnapshotNumber = snapshotNumber;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Startups the snapshot number changed.
        /// </summary>
        /// <param name="startupSnapshotNumber">The startup snapshot number.</param>
        public void StartupSnapshotNumberChanged(int startupSnapshotNumber)
        {
			Model.StartupSnapshotNumber = startupSnapshotNumber;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Sets the startup snapshot.
        /// </summary>
        /// <param name="startupSnapshotNumber">The startup snapshot number.</param>
        /// <returns></returns>
        public async Task SetStartupSnapshot(int startupSnapshotNumber)
        {
            var device = ControllerHolder.GetController(WidgetId.ElectronicId);
            // The startup number is written and then persisted, in that order, so the choice
            // survives a power cycle; the model is not propagated afterwards.
            await Task.Run(() => device.WriteStartupSnapshotNumber(startupSnapshotNumber));
            await Task.Run(() => device.SaveMemoryPersistence());
        }
	}
}
