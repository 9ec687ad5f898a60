/*
 * Drives the device's register logger from the view. The user picks a CSV destination and a
 * sampling rate. StartLogger then programs the selected register addresses into consecutive logger
 * slots, runs the logger for as long as the sample count needs, reads each slot back and exports
 * the columns to CSV. The run happens on a background task that advances Model.Progress and clears
 * IsLoggerRunning when it ends, whether it succeeded or failed.
 */
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Services;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Unity;
using GeneralModuleUi.Services;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device;
using GeneralModuleUi.Mvvm.Module.Model;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class BoardLoggerViewExecutor : AbstractWidgetViewExecutor<BoardLoggerModel>, IBoardLoggerViewExecutor
    {
        [Dependency]
        public IImportExportManager ImportExportManager { private get; set; }

        [Dependency]
        public IFileHandlerManager FileHandlerManager { private get; set; }

        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        public override void PostConstructor()
        {
            ActionButtonContextMenuItem[] actionButtonContextMenuItems = new[]
            {
                new ActionButtonContextMenuItem(GeneralModuleUi.Resources.Localization.MenuItems_ReadValuesFromDevice, EActionItemId.ReadValuesFromDevice)
            };

            Model = new BoardLoggerModel(actionButtonContextMenuItems, string.Empty, 100, false, 0);
        }

        /// <summary>
        /// The read is started without awaiting, so this returns at once and exceptions from the
        /// read are not observed here.
        /// </summary>
        public override void ExecuteMenuItem(int actionItemId)
        {
            if (actionItemId == EActionItemId.ReadValuesFromDevice)
            {
                ReadValuesFromDevice();
            }
        }

        public void SelectFilePath()
        {
            // A null path from the save dialog counts as no selection, leaves the current path
            // unchanged and raises a warning.
            string filePath = FileHandlerManager.GetFilePathWithSaveFileDialog("LoggerExport.csv", ".csv", "CSV-files (.csv)|*.csv");
            if (filePath != null)
            {
                Model.FilePath = filePath;
                PropagateModelChange(Model);
            }else
            {
                ShowNotification(Localization.InvalidFilePath, ENotificationType.Warning);
            }
        }

        public void ChangeSampleFrequencyState(float sampleFrequency)
        {
            Model.SampleFrequency = sampleFrequency;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Returns the minimum and the maximum, in that order, read from the controller on the
        /// calling thread.
        /// </summary>
        public (float, float) GetMinMaxSamplingRate()
        {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            return (controller.GetLoggerMinimumSamplingRate(), controller.GetLoggerMaximumSamplingRate());
        }

        public async Task ReadValuesFromDevice()
        {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            // The rate is read and stored into the model inside the pool task, and the change is
            // propagated only once that task completes.
            await Task.Run(() => Model.SampleFrequency = controller.GetLoggerSamplingRate());
            PropagateModelChange(Model);
        }

        public void StartLogger(LoggerRegister[] selectedRegisters, float sampleFrequency, int numberOfLoggedValues, string filePath)
        {
            // Only the directory part of the path is checked; the file itself need not exist yet.
            if(!FilePathExists(filePath))
            {
                ShowNotification(Localization.Logger_FilePathDoesNotExist, ENotificationType.Warning);
                return;
            }
            Model.IsLoggerRunning = true;
            Model.Progress = 0;
            PropagateModelChange(Model);
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            controller.SetLoggerSamplingRate(sampleFrequency);
            int loggerRegisters = 0;
            List<string> columnNames = new List<string>();
            foreach (LoggerRegister selectedRegister in selectedRegisters)
            {
                // Registers named Logger_Register_None are skipped. The rest take slots 0, 1, 2
                // and on in order, so slot i matches columnNames[i] in the export.
                if (selectedRegister.Name != Localization.Logger_Register_None)
                {
                    controller.SetLoggedRegisterAddress(loggerRegisters, selectedRegister.Id);
                    columnNames.Add(selectedRegister.Name);
                    loggerRegisters++;
                }
            }

            // With nothing selected, the logger is never started and the running flag set above is
            // reset.
            if (loggerRegisters == 0)
            {
                ShowNotification(Localization.Logger_SelectRegistersToLog, ENotificationType.Info);
                Model.IsLoggerRunning = false;
                PropagateModelChange(Model);
                return;
            }

            // Not awaited, so StartLogger returns once the task is queued. Failures inside are
            // shown as warnings, and the finally block clears the running flag in every case.
            Task.Run(() =>
            {
                try
                {
                    controller.StartLogger();
                    // Run time is the sample count divided by the rate: 500 values at 50 Hz gives
                    // 1000 / 50 * 500 = 10000 ms.
                    int loggerRunTimeInMs = (int)(1000 / sampleFrequency * numberOfLoggedValues);
                    // Runs over 100 ms are slept in 100 equal slices, each adding 1 to Progress,
                    // followed by the remainder. For example, 250 ms gives slices of 2 ms plus a
                    // final 50 ms, 250 ms in total. Shorter runs sleep once with no progress
                    // steps.
                    if (((double)loggerRunTimeInMs / 100) > 1)
                    {
                        for (int i = 0; i < 100; i++)
                        {
                            System.Threading.Thread.Sleep(loggerRunTimeInMs / 100);
                            Model.Progress += 1;
                            PropagateModelChange(Model);
                        }

                        System.Threading.Thread.Sleep(loggerRunTimeInMs % 100);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(loggerRunTimeInMs);
                    }

                    controller.StopLogger();

                    List<float[]> loggedValues = new List<float[]>();
                    for (int i = 0; i < loggerRegisters; i++)
                    {
                        float[] registerValues = controller.ReadLoggerRegisterLog(i, 0, numberOfLoggedValues);
                        loggedValues.Add(registerValues);
                        // Reading the slots back adds 10 to Progress in total, split evenly over
                        // the logged registers.
                        Model.Progress += 10d / loggerRegisters;
                        PropagateModelChange(Model);
                    }
                    ExportToFile(columnNames, loggedValues, filePath);
                }
                catch (Exception ex)
                {
                    ShowNotification(ex.Message, ENotificationType.Warning);
                }
                finally
                {
                    Model.IsLoggerRunning = false;
                    PropagateModelChange(Model);
                }
            });
        }

        /// <summary>
        /// Exceptions raised by GetDirectoryName or Directory.Exists for a malformed path are
        /// caught and reported as false.
        /// </summary>
        private static bool FilePathExists(string filePath) 
        {
            try
            {

                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePath)))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The boolean result of the CSV export decides between a success and a warning
        /// notification.
        /// </summary>
        private void ExportToFile(List<string> columnNames, List<float[]> loggedValues, string filePath)
        {
            if (ImportExportManager.ExportLoggerToCsv(columnNames, loggedValues, filePath))
            {
                ShowNotification(Localization.Logger_ExportSuccess, ENotificationType.Success);
            }
            else
            {
                ShowNotification(Localization.Logger_ExportFail, ENotificationType.Warning);
            }
        }
    }
}
