using System.Collections.Generic;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using GeneralXprActuatorsModule.Mvvm.Models;
using GeneralXprActuatorsModule.Mvvm.ViewExecutors;
using GeneralXprActuatorsModule.Resources;
using LiveCharts;
using LiveCharts.Defaults;
using Prism.Commands;

namespace GeneralXprActuatorsModule.Mvvm.ViewModels
{
    /// <summary>
    /// The waveform of an XPR actuator: its shape, displacement, frequency and axes, and running it.
    /// </summary>
    public abstract class AbstractXprInputSystemViewModel<TViewExecutor, TModel, TViewModel> : AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>
        where TViewExecutor : IGeneralXprInputSystemViewExecutor<TModel>
        where TModel : AbstractXprInputSystemModel
        where TViewModel : AbstractXprInputSystemViewModel<TViewExecutor, TModel, TViewModel>
    {
        private float _displacement;
        private int _frequency;
        private string _selectedWaveformType;
        private bool _isAxis0Running;
        private bool _isAxis1Running;
        private bool _isSingleChannel;
        private bool _waveformRunning;
        private ChartValues<ObservablePoint> _vectorPoints0;
        private ChartValues<ObservablePoint> _vectorPoints1;

        protected AbstractXprInputSystemViewModel()
        {
            // This toggles from this view model's WaveformRunning, which is copied from the model
            // in OnViewExecutorChange.
            ToggleWaveformCommand = new DelegateCommand(() => ViewExecutorModule.ToggleWaveform(!WaveformRunning));
        }

        public ICommand ToggleWaveformCommand { get; }

        /// <summary>
        /// The executor reads anything but the sine string as square, so these entries must be
        /// exactly those localized strings.
        /// </summary>
        public List<string> WaveformTypes { get; } = new List<string>
            {Localization.InputSystem_WaveformType_SquareWaveform, Localization.InputSystem_WaveformType_SineWaveform};

        public float Displacement
        {
            get => _displacement;
            set
            {
                // SetProperty returns true only on a real change, so setting the same value again
                // sends nothing to the executor.
                if (SetProperty(ref _displacement, value)) ChangeWaveform();
            }
        }

        public int Frequency
        {
            get => _frequency;
            set
            {
                if (SetProperty(ref _frequency, value)) ChangeWaveform();
            }
        }

        public string SelectedWaveformType
        {
            get => _selectedWaveformType;
            set
            {
                if (SetProperty(ref _selectedWaveformType, value)) ChangeWaveform();
            }
        }

        public bool IsAxis0Running
        {
            get => _isAxis0Running;
            set
            {
                if (SetProperty(ref _isAxis0Running, value)) ChangeWaveform();
            }
        }

        public bool IsAxis1Running
        {
            get => _isAxis1Running;
            set
            {
                if (SetProperty(ref _isAxis1Running, value)) ChangeWaveform();
            }
        }

        public bool IsSingleChannel
        {
            get => _isSingleChannel;
            // This setter and the ones below do not call the executor; the model drives them.
            set => SetProperty(ref _isSingleChannel, value);
        }

        public bool WaveformRunning
        {
            get => _waveformRunning;
            set => SetProperty(ref _waveformRunning, value);
        }

        public ChartValues<ObservablePoint> VectorPoints0
        {
            get => _vectorPoints0;
            set => SetProperty(ref _vectorPoints0, value);
        }

        public ChartValues<ObservablePoint> VectorPoints1
        {
            get => _vectorPoints1;
            set => SetProperty(ref _vectorPoints1, value);
        }

        /// <summary>
        /// The fields go to the executor all at once. The executor may store a different
        /// IsAxis1Running, forcing it off in single-channel mode.
        /// </summary>
        private void ChangeWaveform() =>
            ViewExecutorModule.ChangeWaveform(_displacement, _frequency, _selectedWaveformType, _isAxis0Running, _isAxis1Running);

        public void SetSingleChannel() => ViewExecutorModule.SetSingleChannel();

        /// <summary>
        /// After registration the values are read from the device.
        /// </summary>
        public override void PostRegistration() => ViewExecutorModule.GetValuesFromDevice();

        /// <summary>
        /// The fields are set directly, so a model change is not sent back as an edit.
        /// </summary>
        public override void OnViewExecutorChange(TModel model)
        {
            // A null model leaves the view as it is.
            if (model == null)
            {
                return;
            }

            _displacement = model.Displacement.Value;
            _frequency = model.Frequency;
            _selectedWaveformType = model.SelectedWaveformType;
            _isAxis0Running = model.IsAxis0Running;
            _isAxis1Running = model.IsAxis1Running;
            // The events are raised only after all five fields are assigned, so a handler of one
            // sees the others already updated.
            RaisePropertyChanged(nameof(Displacement));
            RaisePropertyChanged(nameof(Frequency));
            RaisePropertyChanged(nameof(SelectedWaveformType));
            RaisePropertyChanged(nameof(IsAxis0Running));
            RaisePropertyChanged(nameof(IsAxis1Running));
            // These setters do not call the executor, so going through them here sends nothing
            // back.
            IsSingleChannel = model.IsSingleChannel;
            WaveformRunning = model.WaveformRunning;
            VectorPoints0 = model.VectorPoints0;
            VectorPoints1 = model.VectorPoints1;
        }
    }
}
