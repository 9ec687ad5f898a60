namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    using System.Threading.Tasks;

    using ICC_4c_Pwm.Mvvm.Models.Lenses;

    /// <summary>
    /// Executor for ViewModel of static values on inputs.
    /// </summary>
    public class InputSystemStaticInputViewExecutor : AbstractChannelDependentWidgetViewExecutor<InputSystemStaticInputModel>, IInputSystemStaticInputViewExecutor
    {
        #region Properties

        /// <summary>
        /// Gets or sets reference to container of ICC 4c Pwm controllers binded to their electronic ids.
        /// </summary>
        /// <value>
        /// Reference to container of ICC 4c Pwm controllers binded to their electronic ids.
        /// </value>
        [Unity.Dependency]
        public Holders.IIcc4CPwmDeviceControllerHolder ControllerHolder { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override void PostConstructor()
        {
            this.Model = new InputSystemStaticInputModel(default(float), default(ICC4cPwmSdk.Dtos.EICC4cPwmUnitType));
        }

        /// <inheritdoc />
        public override void ExecuteMenuItem(int actionItemId)
        {
            if (actionItemId == EActionItemId.ReadValuesFromDevice && !this.Model.IsUnknownXpr)
            {
                this.ReadValuesFromDevice();
            }
        }

        /// <summary>
        /// Method starts reading values from device in async way and when done it finishes by refreshing model.
        /// </summary>
        public async Task ReadValuesFromDevice()
        {
            var controller = this.ControllerHolder.GetController(this.WidgetId.ElectronicId);
            var channel = controller.GetChannels(this.WidgetId.ProductProperties)[(int)this.Channel];
            var tmpSelectedUnit = this.Model.SelectedOption;

            switch (tmpSelectedUnit)
            {
                // Only the converter unit is read back; for other units the static value stays as
                // it was.
                case ICC4cPwmSdk.Dtos.EICC4cPwmUnitType.COnverter:
                    {
                        // unit: mA
                        this.Model.StaticValue = await Task.Run(() => controller.GetInputSignalStaticInputCurrent(channel) * 1000);
                        break;
                    }
            }

            this.PropagateModelChange(this.Model);
        }

        /// <summary>
        /// Method to change current value in state of view model.
        /// </summary>
        /// <param name="value">
        /// The value to be changed.
        /// </param>
        /// <param name="isValid">
        /// Flag determining whether value is valid (sets to true if yes).
        /// </param>
        /// <param name="omitRealTime">
        /// Omits realTime property and executed action.
        /// </param>
        public async Task ChangeValueInDeviceAsync(float value, bool isValid, bool omitRealTime = false)
        {
            if (!(this.Model.IsRealTime | omitRealTime) || !isValid)
            {
                return;
            }

            var controller = this.ControllerHolder.GetController(this.WidgetId.ElectronicId);
            var channel = controller.GetChannels(this.WidgetId.ProductProperties)[(int)this.Channel];

            switch (this.Model.SelectedOption)
            {
                case ICC4cPwmSdk.Dtos.EICC4cPwmUnitType.COnverter:
                    // current in A, value from program is mA
                    await Task.Factory.StartNew(() => { controller.SetInputSignalStaticInputCurrent(channel, value / 1000); }, TaskCreationOptions.AttachedToParent);
                    break;
                case ICC4cPwmSdk.Dtos.EICC4cPwmUnitType.FocalPower:
                    await Task.Factory.StartNew(() => { controller.SetInputSignalStaticInputFocalPower(channel, value); }, TaskCreationOptions.AttachedToParent);
                    break;
            }

            // Writing a static value also switches the channel input to the static-input stage.
            await Task.Factory.StartNew(() => { controller.SetInputSignalStageSystem(channel, ICC4cPwmSdk.Device.EInputSignalStageSystem.StaticInput); }, TaskCreationOptions.AttachedToParent);
        }

        /// <inheritdoc />
        public void ChangeValueInState(float value)
        {
            this.Model.StaticValue = value;
            this.PropagateModelChange(this.Model);
        }

        /// <inheritdoc />
        public void SelectionChanged(ICC4cPwmSdk.Dtos.EICC4cPwmUnitType selectedOption)
        {
            this.Model.SelectedOption = selectedOption;
            this.PropagateModelChange(this.Model);
        }

        /// <inheritdoc />
        public void SetValuesToDevice()
        {
            // Forces the write even outside real-time mode; the task is not awaited.
            this.ChangeValueInDeviceAsync(this.Model.StaticValue, true, true);
        }

        /// <inheritdoc />
        public async Task ReadCurrentFromDevice()
        {
            var controller = this.ControllerHolder.GetController(this.WidgetId.ElectronicId);
            var channel = controller.GetChannels(this.WidgetId.ProductProperties)[(int)this.Channel];
            this.Model.StaticValue = await Task.Run(() => controller.GetLensCompensationOutputCurrent(channel) * 1000);
            this.PropagateModelChange(this.Model);
        }
        #endregion
    }
}
