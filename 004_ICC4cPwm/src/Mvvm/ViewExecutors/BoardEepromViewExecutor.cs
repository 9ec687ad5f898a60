/*
 * Presents the board's EEPROM contents as an editable list of parameters and writes back only the
 * ones the user changed. GetValuesFromDevice reads every entry through the device controller for
 * this widget's electronic id. It puts the result in EepromPairs for display and keeps a separate
 * copy in UnchangedEepromPairs as the baseline. SetNewValues compares the edited list against that
 * baseline, runs the set action of each parameter that differs, and then makes the edited list the
 * new baseline. Both paths raise IsProgressVisible around device work and push each model change
 * with PropagateModelChange, and PostConstructor must run first because it creates the Model they
 * update.
 */
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Resources;
using GeneralModuleUi;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using ICC4cPwmSdk.Device;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleCore.Dtos;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class BoardEepromViewExecutor : AbstractWidgetViewExecutor<BoardEepromModel>, IBoardEepromViewExecutor
    {
        /// <summary>
        /// Injected by Unity; each read and write asks it for the controller of
        /// WidgetId.ElectronicId.
        /// </summary>
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        public async Task GetValuesFromDevice()
        {
            // The progress indicator is shown and propagated before the device is contacted, so
            // the view shows it for the whole read.
            Model.IsProgressVisible = true;
            PropagateModelChange(Model);
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            // All controller reads run inside Task.Run, off the calling thread; execution resumes
            // here afterwards to update the model.
            List<EepromParameter> eepromPairs = await Task.Run(() => GetEepromParameters(controller));
            // The baseline is built from new EepromParameter instances holding the same key,
            // value, read-only flag, type and set action, so it is a separate set of objects from
            // those placed in EepromPairs for editing.
            Model.UnchangedEepromPairs = eepromPairs.Select(item => new EepromParameter(item.Key, item.Value, item.IsReadOnly, item.Type, item.SetAction)).ToList();
            Model.EepromPairs = new ObservableCollection<EepromParameter>(eepromPairs);
            Model.IsProgressVisible = false;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Builds one EepromParameter per entry, each labelled from Localization. Read-only entries
        /// carry no set action. Editable entries carry a lambda that casts the edited value to the
        /// setter's type and passes it to the matching controller setter. All reads happen here
        /// synchronously, in list order, on the caller's thread.
        /// </summary>
        private static List<EepromParameter> GetEepromParameters(IIcc4CPwmDeviceController controller)
        {
            EepromParameter version = new EepromParameter(Localization.BoardEeprom_Version, controller.GetBoardEepromVersion(), true, EEepromParameterType.Int);
            // The version read first decides the layout: if it equals 0x12, the shorter list below
            // is returned, and any other version gets the full list with network, front-end and
            // PWM entries. The (int) cast unboxes Value, which requires the stored object to be a
            // boxed int.
            if ((int)version.Value == 0x12)
            {
                // The calibration timestamp at the end of each list is stored as Unix seconds and
                // shown as a UTC date string in invariant culture, so 0 becomes 01/01/1970
                // 00:00:00.
                return new List<EepromParameter>()
            {
                version,
                new EepromParameter(Localization.BoardEeprom_SubVersion, controller.GetBoardEepromSubVersion(), true, EEepromParameterType.Int),
                new EepromParameter(Localization.BoardEeprom_PartConfiguration, controller.GetBoardPartConfiguration(), true, EEepromParameterType.Int),
                new EepromParameter(Localization.BoardEeprom_PartConfigurationVersion, controller.GetBoardPartConfigurationVersion(), true, EEepromParameterType.Int),
                new EepromParameter(Localization.BoardEeprom_BoardSerialNumber, controller.GetElectronicSerialNumber(), true, EEepromParameterType.String),
                new EepromParameter(Localization.BoardEeprom_I2CSlaveAddress, controller.GetBoardI2CSlaveAddress(), false, EEepromParameterType.Byte, value =>
                {
                    controller.SetI2CSlaveAddress((byte)value);
                }),
                new EepromParameter(Localization.BoardEeprom_InputInterface, controller.GetInputInterface().ToString(), false, EEepromParameterType.MultiChoice, value =>
                {
                    // The edited choice arrives as a string, which Enum.Parse turns back into
                    // EInputInterFace; the choices offered are that enum's member names, so each
                    // of them parses.
                    controller.SetInputInterface((ICC4cPwmSdk.Dtos.EInputInterFace)System.Enum.Parse(typeof(ICC4cPwmSdk.Dtos.EInputInterFace), (string)value));
                }, System.Enum.GetValues(typeof(ICC4cPwmSdk.Dtos.EInputInterFace)).Cast<ICC4cPwmSdk.Dtos.EInputInterFace>().Select(e => e.ToString()).ToArray()),
                new EepromParameter(Localization.BoardEeprom_InputInterface, ((int)controller.GetSlaveNumberOfRegisters()).ToString(), false, EEepromParameterType.MultiChoice, value =>
                {
                    // The register count is shown as the enum's integer value, and the chosen
                    // string is parsed with int.Parse and cast to ESlaveNumberOfRegisters. The
                    // choices come from ToDescriptionString on each enum member, so parsing
                    // requires those descriptions to be integer text.
                    controller.SetSlaveNumberOfRegisters((ICC4cPwmSdk.Dtos.ESlaveNumberOfRegisters)int.Parse((string)value));
                }, System.Enum.GetValues(typeof(ICC4cPwmSdk.Dtos.ESlaveNumberOfRegisters)).Cast<ICC4cPwmSdk.Dtos.ESlaveNumberOfRegisters>().Select(e=> e.ToDescriptionString()).ToArray()),
                new EepromParameter(Localization.BoardEeprom_CalibrationTimeStamp, System.DateTimeOffset.FromUnixTimeSeconds(controller.GetCalibrationTimeStamp()).UtcDateTime.ToString(CultureInfo.InvariantCulture), true, EEepromParameterType.String),
            };
            }


            return new List<EepromParameter>()
            {
                version,
                new EepromParameter(Localization.BoardEeprom_SubVersion, controller.GetBoardEepromSubVersion(), true, EEepromParameterType.Int),
                new EepromParameter(Localization.BoardEeprom_PartConfiguration, controller.GetBoardPartConfiguration(), true, EEepromParameterType.Int),
                new EepromParameter(Localization.BoardEeprom_PartConfigurationVersion, controller.GetBoardPartConfigurationVersion(), true, EEepromParameterType.Int),
                new EepromParameter(Localization.BoardEeprom_BoardSerialNumber, controller.GetElectronicSerialNumber(), true, EEepromParameterType.String),
                new EepromParameter(Localization.BoardEeprom_BoardMacAddress, controller.GetBoardMacAddress(), true, EEepromParameterType.String),
                new EepromParameter(Localization.BoardEeprom_IpAdress, controller.GetBoardIpAddress(), false, EEepromParameterType.String, value =>
                {
                    controller.SetBoardIpAddress((string)value);
                }),
                new EepromParameter(Localization.BoardEeprom_IpSubnetMask, controller.GetBoardIpSubnetMask(), false, EEepromParameterType.String, value =>
                {
                    controller.SetBoardIpSubnetMask((string)value);
                }),
                new EepromParameter(Localization.BoardEeprom_IpDefaultGateway, controller.GetBoardIpGateway(), false, EEepromParameterType.String, value =>
                {
                    controller.SetBoardIpGateway((string)value);
                }),
                new EepromParameter(Localization.BoardEeprom_IpDns, controller.GetBoardIpDns(), false, EEepromParameterType.String, value =>
                {
                    controller.SetBoardIpDns((string)value);
                }),
                new EepromParameter(Localization.BoardEeprom_IpV6Adress, controller.GetBoardIpV6Address(), false, EEepromParameterType.String, value =>
                {
                    controller.SetBoardIpV6Address((string)value);
                }),
                new EepromParameter(Localization.BoardEeprom_Ipv6SubnetMask, controller.GetBoardIpv6SubnetMask(), false, EEepromParameterType.String, value =>
                {
                    controller.SetBoardIpv6SubnetMask((string)value);
                }),
                new EepromParameter(Localization.BoardEeprom_Ipv6DefaultGateway, controller.GetBoardIpv6Gateway(), false, EEepromParameterType.String, value =>
                {
                    controller.SetBoardIpv6Gateway((string)value);
                }),
                new EepromParameter(Localization.BoardEeprom_Ipv6Dns, controller.GetBoardIpv6Dns(), false, EEepromParameterType.String, value =>
                {
                    controller.SetBoardIpv6Dns((string)value);
                }),
                new EepromParameter(Localization.BoardEeprom_TcpIpPort, controller.GetBoardTcpIpPort(), true, EEepromParameterType.Int, value =>
                {
                    controller.SetBoardTcpIpPort((int)value);
                }),
                new EepromParameter(Localization.BoardEeprom_UdpPort, controller.GetBoardUdpPort(), true, EEepromParameterType.Int, value =>
                {
                    controller.SetBoardUdpPort((int)value);
                }),
                new EepromParameter(Localization.BoardEeprom_DhcpEnabled, controller.IsDhcpEnabled(), false, EEepromParameterType.Bool, value =>
                {
                    controller.SetDhcpEnabled((bool)value);
                }),
                new EepromParameter(Localization.BoardEeprom_I2CSlaveAddress, controller.GetBoardI2CSlaveAddress(), false, EEepromParameterType.Byte, value =>
                {
                    controller.SetI2CSlaveAddress((byte)value);
                }),
                new EepromParameter(Localization.BoardEeprom_FeAutostart, controller.IsFeAutostartEnabled(), false, EEepromParameterType.Bool, value =>
                {
                    controller.SetFeAutostart((bool)value);
                }),
                new EepromParameter(Localization.BoardEeprom_FeVoltage, controller.GetFeVoltage(), false, EEepromParameterType.Float, value =>
                {
                    controller.SetFeVoltage((float)value);
                }),
                new EepromParameter(Localization.BoardEeprom_PwmFrequency, EPwmFrequencyExtender.ConvertEPwmFrequencyToInt(controller.GetBoardEepromPwmFrequency()), false, EEepromParameterType.Int, value =>
                {
                    // The PWM frequency is shown as an int through EPwmFrequencyExtender and
                    // converted back to the enum by the same extender on write.
                    controller.SetBoardEepromPwmFrequency(EPwmFrequencyExtender.ConvertIntToEPwmFrequency((int)value));
                }),
                new EepromParameter(Localization.BoardEeprom_DeviceDetectChanMask, controller.GetDeviceDetectChannelMask(), false, EEepromParameterType.Int, value =>
                {
                    controller.SetDeviceDetectChannelMask((int)value);
                }),
                new EepromParameter(Localization.BoardEeprom_Device3v3StateChannelMask, controller.GetDevice3V3StateChannelMask(), true, EEepromParameterType.Int, value =>
                {
                    controller.SetDevice3V3StateChannelMask((int)value);
                }),
                new EepromParameter(Localization.BoardEeprom_CalibrationTimeStamp, System.DateTimeOffset.FromUnixTimeSeconds(controller.GetCalibrationTimeStamp()).UtcDateTime.ToString(CultureInfo.InvariantCulture), true, EEepromParameterType.String),
            };
        }

        /// <summary>
        /// The edited collection replaces Model.EepromPairs before any write, so the view keeps
        /// showing it during and after the writes.
        /// </summary>
        public async Task SetNewValues(ObservableCollection<EepromParameter> eepromPairs)
        {
            Model.EepromPairs = eepromPairs;
            Model.IsProgressVisible = true;
            PropagateModelChange(Model);

            List<Task> tasks = new List<Task>();

            foreach (var eepromParameter in eepromPairs)
            {
                // Contains uses EepromParameter's equality, so a parameter is written only when it
                // equals no entry in the baseline; entries left untouched since the last read are
                // skipped.
                if (!Model.UnchangedEepromPairs.Contains(eepromParameter))
                {
                    // Each changed parameter's set action runs in its own pool task, so the writes
                    // start together and their order at the device is not fixed.
                    tasks.Add(Task.Run(() => eepromParameter.CallSetAction()));
                }
            }

            if (tasks.Count > 0)
            {
                // If any write throws, WhenAll rethrows here after the progress indicator is hidden,
                // and the notification and baseline refresh below do not run.
                try
                {
                    await Task.WhenAll(tasks);
                }
                catch
                {
                    Model.IsProgressVisible = false;
                    PropagateModelChange(Model);
                    throw;
                }
                // The success message carries the number of parameters written, so editing two
                // entries reports 2.
                ShowNotification(string.Format(Localization.BoardEeprom_ValuesUpdated, tasks.Count), ENotificationType.Success);
            }
            else
            {
                // No entry differs from the baseline, so no device write is made.
                ShowNotification(Localization.BoardEeprom_NoValuesChanged, ENotificationType.Info);
            }

            Model.IsProgressVisible = false;
            // After the writes succeed, or when nothing changed, the edited values become the new
            // baseline as fresh instances, so saving again without edits reports no changes.
            Model.UnchangedEepromPairs = eepromPairs.Select(item => new EepromParameter(item.Key, item.Value, item.IsReadOnly, item.Type, item.SetAction)).ToList();

            PropagateModelChange(Model);
        }

        /// <summary>
        /// Declared async void to match the overridden void member, so exceptions from the read are
        /// caught here rather than passed to a caller.
        /// </summary>
        public override async void ExecuteMenuItem(int actionItemId)
        {
            if (actionItemId == EActionItemId.ReadValuesFromDevice)
            {
                // The read is awaited here so that a failure hides the progress indicator and is
                // reported to the user.
                try
                {
                    await GetValuesFromDevice();
                }
                catch (System.Exception ex)
                {
                    Model.IsProgressVisible = false;
                    PropagateModelChange(Model);
                    ShowNotification(ex.Message, ENotificationType.Error);
                }
            }
        }

        /// <summary>
        /// Creates the model with the single read-from-device menu action and empty parameter
        /// lists, which GetValuesFromDevice fills later.
        /// </summary>
        public override void PostConstructor()
        {
            ActionButtonContextMenuItem[] actionButtonContextMenuItems = new[]
            {
                new ActionButtonContextMenuItem(GeneralModuleUi.Resources.Localization.MenuItems_ReadValuesFromDevice, EActionItemId.ReadValuesFromDevice)
            };

            Model = new BoardEepromModel(actionButtonContextMenuItems, new ObservableCollection<EepromParameter>(), new List<EepromParameter>(), false);
        }
    }
}
