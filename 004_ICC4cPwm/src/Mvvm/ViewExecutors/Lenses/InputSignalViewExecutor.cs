/*
 * Drives the input-signal widget for one channel of the device named by the widget's electronic
 * id. Every device call first resolves the controller from the holder, then picks the channel by
 * indexing the controller's channel list with this widget's Channel. Model edits are pushed to the
 * view through PropagateModelChange. The selected input system is held as a localized display
 * string, which ToggleRealTime and GetActiveSystem both use as the key for the four modes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using ICC_4c_Pwm.Events;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Resources;
using ICC_4c_Pwm.Utils;
using ICC4cPwmSdk.Dtos;
using GeneralModuleUi;
using GeneralModuleUi.Services;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Resources;
using ICC4cPwmSdk.Device;
using Unity;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using LocalizationResources = ICC_4c_Pwm.Resources.Localization;
using GeneralLocalization = GeneralModuleUi.Resources.Localization;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses {
  public class InputSignalViewExecutor : AbstractChannelDependentWidgetViewExecutor<InputSignalModel>, IInputSignalViewExecutor {
    [Dependency]
    public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

    public override void PostConstructor() {
      // The model starts with a read-values item and a configure-limits item, the four mode names
      // in display order, and static input selected.
      Model = new InputSignalModel(new[] {
        new ActionButtonContextMenuItem(GeneralLocalization.MenuItems_ReadValuesFromDevice, EActionItemId.ReadValuesFromDevice),
        new ActionButtonContextMenuItem(LocalizationResources.MenuItems_ConfigureLimits, GeneralModuleUiConstants.ConfigureLimitsMenuItemId)
      }, ImmutableList.Create(LocalizationResources.InputSystemType_StaticInput,
       LocalizationResources.InputSystemType_SignalGenerator,
       LocalizationResources.InputSystemType_AnalogInput,
       LocalizationResources.InputSystemType_ArbitraryVector), LocalizationResources.InputSystemType_StaticInput,
       false, true);
    }

    public override void ExecuteMenuItem(int actionItemId) {
      base.ExecuteMenuItem(actionItemId);
      // The same id is given to the configure-limits menu item in PostConstructor and
      // AddLimitsConfigurationActionIntoList.
      if (actionItemId == GeneralModuleUiConstants.ConfigureLimitsMenuItemId) {
        Model.IsConfigurationVisible = true;
        PropagateModelChange(Model);
      }
    }

    /// <summary>
    /// Returns the channel's current limits as (minimum, maximum). If the controller returns no
    /// limits, it shows an error notification for 5000 ms and returns (0, 0), so callers cannot
    /// tell this case from real zero limits.
    /// </summary>
    public (double, double) GetMinMaxCurrent() {
      IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
      // Indexing by (int)Channel throws if the controller reports fewer channels than that index.
      EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
      CurrentLimitsDto limits = controller.GetMinimumAndMaximumCurrent(channel);
      if (limits == null) {
        ShowNotification(LocalizationResources.LimitsCouldNotBeReadError, ENotificationType.Error, 5000);
        return (0, 0);
      }

      return (limits.Minimum, limits.Maximum);
    }


    /// <summary>
    /// Reads the two scrolling-flag limits one after the other on thread-pool threads, so the
    /// caller's thread is not blocked. The float results are widened to double in the returned
    /// tuple.
    /// </summary>
    public async Task<(double, double)> GetMinMaxDiopter() {
      IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
      EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
      float minimumDiopter = await Task.Run(() => controller.GetMinLimitForScrollingFlag(channel));
      float maximumDiopter = await Task.Run(() => controller.GetMaxLimitForScrollingFlag(channel));
      return (minimumDiopter, maximumDiopter);
    }


    public void SetMinMaxCurrentInDevice(double minimumCurrent, double maximumCurrent) {
      IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
      EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
      // The limits are narrowed to float and written without comparing minimum against maximum.
      controller.SetMinMaxCurrentOnChannel(channel, (float)minimumCurrent, (float)maximumCurrent);
    }


    public bool IsEcc() {
      // Returns true only when the board EEPROM version is exactly 18. GetValuesFromDevice uses
      // this to choose the minimum current step.
      return ControllerHolder.GetController(WidgetId.ElectronicId).GetBoardEepromVersion() == 18;
    }

    public void ShowNotificationInvalidLimits() {
      ShowNotification(LocalizationResources.MinHasToBeLowerThanMaxError, ENotificationType.Error,
       5000);
    }

    public void AddLimitsConfigurationActionIntoList() {
      // ImmutableList.Add returns a new list, so the result is assigned back. The item is added
      // without checking for one already present, and the view is not refreshed here.
      Model.ActionList = Model.ActionList.Add(new ActionButtonContextMenuItem(LocalizationResources.MenuItems_ConfigureLimits, GeneralModuleUiConstants.ConfigureLimitsMenuItemId));
    }

    /// <summary>
    /// Copies the flag into the top-level model and into every input-system sub-model, including
    /// the focal-power model nested in static input. The change is not propagated, so the view
    /// updates on the next PropagateModelChange.
    /// </summary>
    public void SetIsUnknownXpr(bool isUnknownXpr) {
      Model.IsUnknownXpr = isUnknownXpr;
      Model.InputSystemAnalogInput.IsUnknownXpr = isUnknownXpr;
      Model.InputSystemStaticInput.IsUnknownXpr = isUnknownXpr;
      Model.InputSystemArbitraryVector.IsUnknownXpr = isUnknownXpr;
      Model.InputSystemSignalGenerator.IsUnknownXpr = isUnknownXpr;
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IsUnknownXpr = isUnknownXpr;
      Model.XprInputSignal.IsXpr = isUnknownXpr;
    }

    public void SetIsConfigurationVisible(bool isConfigurationVisible) {
      Model.IsConfigurationVisible = isConfigurationVisible;
      PropagateModelChange(Model);
    }

    /// <summary>
    /// Writes the same minimum into both the spec and soft minimum, and the same maximum into both
    /// maximums.
    /// </summary>
    public void EditDiopterMinMax(double minimumDiopter, double maximumDiopter) {
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IMinTSpecMin = minimumDiopter;
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IMinTSoftMin = minimumDiopter;
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IMaxTSpecMax = maximumDiopter;
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IMaxTSoftMax = maximumDiopter;
      // The change-allowed flags are true only while this propagation runs, then reset to false.
      // Range edits are therefore permitted for this one update only.
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IsRangeMaxChangeAllowed = true;
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IsRangeMinChangeAllowed = true;
      PropagateModelChange(Model);
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IsRangeMaxChangeAllowed = false;
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IsRangeMinChangeAllowed = false;

    }


    /// <summary>
    /// The new mode is stored before live updates are re-applied, so the selected mode is the one
    /// that goes live.
    /// </summary>
    public void SelectionChanged(string selectedMode) {
      Model.SelectedInputSystem = selectedMode;
      ToggleRealTime(Model.IsRealTime);
    }

    /// <summary>
    /// Turns live updates off in every sub-model, then turns them on again only for the selected
    /// mode. For example, with the signal generator selected and isRealTime true, only the signal
    /// generator ends up live. If the selected string matches no mode, all sub-models stay off, but
    /// Model.IsRealTime still takes the new value.
    /// </summary>
    public void ToggleRealTime(bool isRealTime) {
      Model.InputSystemStaticInput.IsRealTime = false;
      Model.InputSystemStaticInput.InputSystemFocalPowerModel.IsRealTime = false;
      Model.InputSystemSignalGenerator.IsRealTime = false;
      Model.InputSystemAnalogInput.IsRealTime = false;
      Model.InputSystemArbitraryVector.IsRealTime = false;
      var modeToBoolActionMap = new Dictionary<string, Action> {
        {
          LocalizationResources.InputSystemType_StaticInput, () => {
            Model.InputSystemStaticInput.IsRealTime = isRealTime;
            Model.InputSystemStaticInput.InputSystemFocalPowerModel.IsRealTime = isRealTime;
          }
        }, {
          LocalizationResources.InputSystemType_SignalGenerator, () => {
            Model.InputSystemSignalGenerator.IsRealTime = isRealTime;
          }
        }, {
          LocalizationResources.InputSystemType_AnalogInput, () => {
            Model.InputSystemAnalogInput.IsRealTime = isRealTime;
          }
        }, {
          LocalizationResources.InputSystemType_ArbitraryVector, () => {
            Model.InputSystemArbitraryVector.IsRealTime = isRealTime;
          }
        }
      };
      if (modeToBoolActionMap.TryGetValue(Model.SelectedInputSystem, out Action toggleValueAction)) {
        toggleValueAction.Invoke();
      }

      Model.IsRealTime = isRealTime;
      PropagateModelChange(Model);
    }


    /// <summary>
    /// Loads the active input system from the device and sets the minimum current step shared by
    /// three sub-models. Arbitrary vector does not get this step.
    /// </summary>
    public async Task GetValuesFromDevice() {
      IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
      EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
      // The device read runs on a thread-pool thread. The model is updated after the await
      // returns.
      EInputSignalStageSystem system = await Task.Run(() => controller.GetInputSignalStageSystem(channel));
      Model.SelectedInputSystem = GetActiveSystem(system);
      Model.IsUnknownDevice = IsUnknownDevice();
      // The checks run in a fixed order. An EEPROM version of 18 wins first; otherwise a serial
      // number containing the module's prefix constant picks the middle value; any other device
      // gets the last value. The cast throws if the controller does not implement
      // IElectronicController.
      float minimumCurrentStep = IsEcc() ? 0.0832f :
        ((IElectronicController)controller).ElectronicsType.SerialNumber.Contains(Icc4cPwmModuleConstants.SerialNumberPrefix2000) ? 0.25374755f : 0.0649292f;
      Model.InputSystemStaticInput.MinimumCurrentStep = minimumCurrentStep;
      Model.InputSystemSignalGenerator.MinimumCurrentStep = minimumCurrentStep;
      Model.InputSystemAnalogInput.MinimumCurrentStep = minimumCurrentStep;
      PropagateModelChange(Model);
    }

    /// <summary>
    /// Maps the device's enum to the localized mode name that the model and ToggleRealTime compare
    /// against.
    /// </summary>
    private string GetActiveSystem(EInputSignalStageSystem system) {
      switch (system) {
        case EInputSignalStageSystem.StaticInput: {
            return LocalizationResources.InputSystemType_StaticInput;
          }

        case EInputSignalStageSystem.Generator: {
            return LocalizationResources.InputSystemType_SignalGenerator;
          }

        case EInputSignalStageSystem.AnalogInput: {
            return LocalizationResources.InputSystemType_AnalogInput;
          }

        case EInputSignalStageSystem.ArbitraryVector: {
            return LocalizationResources.InputSystemType_ArbitraryVector;
          }

        // Any unrecognized system value falls back to static input, so SelectedInputSystem always
        // holds one of the four known names.
        default: {
            return LocalizationResources.InputSystemType_StaticInput;
          }
      }
    }
  }
}
