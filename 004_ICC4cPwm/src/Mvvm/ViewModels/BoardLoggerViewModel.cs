/*
 * Configures and starts a data logger. There are six register slots, each picking a preset
 * register or a custom register number, plus a sample frequency bounded by the device's range, a
 * point count and an output file path. On registration the sampling range is fetched and the
 * validation rules are built from it before values are read from the device. OnViewExecutorChange
 * copies the file path, frequency, running state and progress from the model. StartLoggerCommand
 * hands all six slots and the settings to the executor only when the frequency and the point count
 * pass validation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Resources;
using Prism.Commands;
using System.Windows.Input;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class BoardLoggerViewModel : AbstractWidgetRealTimeSliderViewModel<IBoardLoggerViewExecutor, BoardLoggerModel,
        BoardLoggerViewModel>
    {
        /// <summary>
        /// Mirrors the model's progress and is updated only when it differs by more than 0.0001.
        /// </summary>
        public double Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }

        private string _filePath;
        private float _sampleFrequencyMaximum;
        private float _sampleFrequencyMinimum;
        private bool _isLoggerRunning = false;
        /// <summary>
        /// Holds both the numeric point count used for validation and start and the text shown for
        /// it.
        /// </summary>
        private FloatDataModel _numberOfLoggedValues = new FloatDataModel(0);

        private double _progress;
        /// <summary>
        /// The list is static, so every instance shares it, and the setter of LoggerRegistersList
        /// replaces it for all of them. The first entry, None with id 0, is each slot's default.
        /// The last entry is the custom marker, which is recognized by its localized name. The
        /// entries between them pair each of channels 0 to 3 with a fixed register id.
        /// </summary>
        private static List<LoggerRegister> _loggerRegistersList = new List<LoggerRegister>()
        { 
            new LoggerRegister(Localization.Logger_Register_None, 0),
            new LoggerRegister($"{Localization.Logger_Register_Current}{Localization.Logger_Channel0}", 9480),
            new LoggerRegister($"{Localization.Logger_Register_Current}{Localization.Logger_Channel1}", 9481),
            new LoggerRegister($"{Localization.Logger_Register_Current}{Localization.Logger_Channel2}", 9482),
            new LoggerRegister($"{Localization.Logger_Register_Current}{Localization.Logger_Channel3}", 9483),
            new LoggerRegister($"{Localization.Logger_Register_Diopter}{Localization.Logger_Channel0}", 51200),
            new LoggerRegister($"{Localization.Logger_Register_Diopter}{Localization.Logger_Channel1}", 51456),
            new LoggerRegister($"{Localization.Logger_Register_Diopter}{Localization.Logger_Channel2}", 51712),
            new LoggerRegister($"{Localization.Logger_Register_Diopter}{Localization.Logger_Channel3}", 51968),
            new LoggerRegister($"{Localization.Logger_Register_Resistance}{Localization.Logger_Channel0}", 9505),
            new LoggerRegister($"{Localization.Logger_Register_Resistance}{Localization.Logger_Channel1}", 9506),
            new LoggerRegister($"{Localization.Logger_Register_Resistance}{Localization.Logger_Channel2}", 9507),
            new LoggerRegister($"{Localization.Logger_Register_Resistance}{Localization.Logger_Channel3}", 9508),
            new LoggerRegister(Localization.Logger_Custom, 0)
        };
        public List<LoggerRegister> LoggerRegistersList
        {
            get => _loggerRegistersList;
            set => SetProperty(ref _loggerRegistersList, value);
        }
        public bool IsLoggerRunning
        {
            get => _isLoggerRunning;
            set => SetProperty(ref _isLoggerRunning, value);
        }
        private FloatDataModel _sampleFrequency = new FloatDataModel(0);
        /// <summary>
        /// Every slot starts on the shared None entry.
        /// </summary>
        private LoggerRegister _selectedRegister0 = _loggerRegistersList[0];

        public LoggerRegister SelectedRegister0
        {
            get => _selectedRegister0;
            set
            {
                // The custom check runs after the new selection is stored. Picking the custom
                // entry with CustomSelectedRegister0 = 1234 leads to SetCustomRegister(0, 1234),
                // which replaces the slot with a new custom-named register of id 1234. That
                // re-enters this setter, where the ids now match, so the chain stops. With a
                // custom number of 0 the ids already match, and the slot keeps the shared custom
                // entry.
                SetProperty(ref _selectedRegister0, value);
                SetValueWithCustomCheck(value, 0, CustomSelectedRegister0);
            }
        }

        private LoggerRegister _selectedRegister1 = _loggerRegistersList[0];

        public LoggerRegister SelectedRegister1
        {
            get => _selectedRegister1;
            set
            {
                SetProperty(ref _selectedRegister1, value);
                SetValueWithCustomCheck(value, 1, CustomSelectedRegister1);
            }
        }

        private LoggerRegister _selectedRegister2 = _loggerRegistersList[0];

        public LoggerRegister SelectedRegister2
        {
            get => _selectedRegister2;
            set
            {
                SetProperty(ref _selectedRegister2, value);
                SetValueWithCustomCheck(value, 2, CustomSelectedRegister2);
            }
        }

        private LoggerRegister _selectedRegister3 = _loggerRegistersList[0];

        public LoggerRegister SelectedRegister3
        {
            get => _selectedRegister3;
            set
            {
                SetProperty(ref _selectedRegister3, value);
                SetValueWithCustomCheck(value, 3, CustomSelectedRegister3);
            }
        }

        private LoggerRegister _selectedRegister4 = _loggerRegistersList[0];

        public LoggerRegister SelectedRegister4
        {
            get => _selectedRegister4;
            set
            {
                SetProperty(ref _selectedRegister4, value);
                SetValueWithCustomCheck(value, 4, CustomSelectedRegister4);
            }
        }

        private LoggerRegister _selectedRegister5 = _loggerRegistersList[0];
        public LoggerRegister SelectedRegister5
        {
            get => _selectedRegister5;
            set
            {
                SetProperty(ref _selectedRegister5, value);
                SetValueWithCustomCheck(value, 5, CustomSelectedRegister5);
            }
        }
        /// <summary>
        /// Matching by name means copies created by SetCustomRegister also count as custom. The
        /// cast to ushort wraps values outside 0 to 65535, so for example 70000 becomes 4464.
        /// </summary>
        private void SetValueWithCustomCheck(LoggerRegister value, int loggerNumber, int customSelectedRegister)
        {
            if (value.Name == Localization.Logger_Custom)
            {
                SetCustomRegister(loggerNumber, (ushort)customSelectedRegister);
            }
        }

        /// <summary>
        /// Holds the per-slot custom register number. Setting it alone does not touch the slot,
        /// because it is read only when the slot's selection is set again or SetCustomRegister
        /// runs.
        /// </summary>
        public int CustomSelectedRegister0
        {
            get => _customSelectedRegister0;
            set => SetProperty(ref _customSelectedRegister0, value);
        }

        public int CustomSelectedRegister1
        {
            get => _customSelectedRegister1;
            set => SetProperty(ref _customSelectedRegister1, value);
        }

        public int CustomSelectedRegister2
        {
            get => _customSelectedRegister2;
            set => SetProperty(ref _customSelectedRegister2, value); }

        public int CustomSelectedRegister3
        {
            get => _customSelectedRegister3;
            set => SetProperty(ref _customSelectedRegister3, value); }

        public int CustomSelectedRegister4
        {
            get => _customSelectedRegister4;
            set => SetProperty(ref _customSelectedRegister4, value);
        }

        public int CustomSelectedRegister5
        {
            get => _customSelectedRegister5;
            set => SetProperty(ref _customSelectedRegister5, value); }

        private int _customSelectedRegister0;
        private int _customSelectedRegister1;
        private int _customSelectedRegister2;
        private int _customSelectedRegister3;
        private int _customSelectedRegister4;
        private int _customSelectedRegister5;

        public string NumberOfLoggedValues
        {
            get => _numberOfLoggedValues.Representation;
            set
            {
                // Text that does not parse as an integer is ignored, and the previous count stays.
                // For example, "12.5" is dropped, while "-3" is stored and then fails the 0 to
                // 5000 rule.
                if (int.TryParse(value, out _))
                {
                    base.SetProperty(ref _numberOfLoggedValues, value);
                }
            }
        }

        public BoardLoggerViewModel()
        {
            SelectFilePathCommand = new DelegateCommand(() => ViewExecutorModule.SelectFilePath());
            StartLoggerCommand = new DelegateCommand(StartLogger);
            // When the frequency field loses focus, its current numeric value is pushed to the
            // device.
            SampleFrequencyFocusLostCommand = new DelegateCommand(() => ViewExecutorModule.ChangeSampleFrequencyState(_sampleFrequency.Value));
        }

        private void StartLogger()
        {
            // Both rules are added in GetMinMaxSamplingRate, which runs during PostRegistration.
            if (IsValid(nameof(SampleFrequencyText), nameof(NumberOfLoggedValues)))
            {
                // Array order matches the slot numbers 0 to 5. The point count is converted to
                // int, which drops any fraction.
                ViewExecutorModule.StartLogger(new LoggerRegister[]
                {
                    _selectedRegister0,
                    _selectedRegister1,
                    _selectedRegister2,
                    _selectedRegister3,
                    _selectedRegister4,
                    _selectedRegister5
                }, _sampleFrequency.Value, (int)_numberOfLoggedValues.Value, _filePath);
            }
        }

        public string FilePath
        {
            get => _filePath;
            set => SetProperty(ref _filePath, value);
        }


        public override void OnViewExecutorChange(BoardLoggerModel model)
        {
            if (model == null) return;
            if (FilePath != model.FilePath)
            {
                FilePath = model.FilePath;
            }

            // The values are compared numerically. On a difference, the model value is formatted
            // in the current culture and passed through SampleFrequency, so it is rounded to three
            // decimals.
            if (Math.Abs(_sampleFrequency.Value - model.SampleFrequency) > 0.0001)
            {
                SampleFrequency = model.SampleFrequency.ToString(CultureInfo.CurrentCulture);
            }

            if (IsLoggerRunning != model.IsLoggerRunning)
            {
                IsLoggerRunning = model.IsLoggerRunning;
            }

            if (Math.Abs(Progress - model.Progress) > 0.0001)
            {
                Progress = model.Progress;
            }
        }

        public ICommand SampleFrequencyFocusLostCommand { get; set; }
        public ICommand SelectFilePathCommand { get; set; }
        public ICommand StartLoggerCommand { get; set; }

        public float SampleFrequencyMinimum
        {
            get => _sampleFrequencyMinimum;
            set => SetProperty(ref _sampleFrequencyMinimum, value);
        }

        public float SampleFrequencyMaximum
        {
            get => _sampleFrequencyMaximum;
            set => SetProperty(ref _sampleFrequencyMaximum, value);
        }

        /// <summary>
        /// All three frequency properties share one backing model. This one stores the text without
        /// rounding, and it is the name that the range rule is attached to.
        /// </summary>
        public string SampleFrequencyText
        {
            get => _sampleFrequency.Representation;
            set
            {
                base.SetProperty(ref _sampleFrequency, value);
            }
        }

        public string SampleFrequency
        {
            get => _sampleFrequency.Representation;
            set
            {
                // double.Parse uses the current culture, which matches the formatting in
                // OnViewExecutorChange, and it throws FormatException on non-numeric text. For
                // example, "12.34567" is stored as 12.346.
                value = Math.Round(double.Parse(value), 3).ToString(CultureInfo.CurrentCulture);
                base.SetProperty(ref _sampleFrequency, value);
            }
        }

        public string SampleFrequencyState
        {
            get => _sampleFrequency.Representation;
            // The assigned value is not passed on. The helper receives the backing model and a
            // callback that sends its current numeric value to the device.
            set => SetPropertyIfStable(_sampleFrequency, () => ViewExecutorModule.ChangeSampleFrequencyState(_sampleFrequency.Value));
        }

        public override void PostRegistration()
        {
            // The validation rules exist only after GetMinMaxSamplingRate runs, so it comes before
            // reading values from the device.
            GetMinMaxSamplingRate();
            ViewExecutorModule.ReadValuesFromDevice();
        }

        private void GetMinMaxSamplingRate()
        {
            var (min, max) = ViewExecutorModule.GetMinMaxSamplingRate();
            SampleFrequencyMinimum = min;
            SampleFrequencyMaximum = max;
            // Frequency is checked against the device's own minimum and maximum, and the point
            // count against 0 to 5000.
            Rules.AddRange(nameof(SampleFrequencyText), Localization.InputSignal_StaticValue_Validation_StaticValue, min, max, x => x._sampleFrequency.Value);
            Rules.AddRange(nameof(NumberOfLoggedValues), Localization.Logger_NumberOfPoints, 0,
               5000, x => x._numberOfLoggedValues.Value);
        }

        /// <summary>
        /// Stores the number for the given slot and replaces the slot only when its id differs,
        /// keeping the current selection's name. For example, SetCustomRegister(2, 500) while slot
        /// 2 shows a current preset gives a register with that preset's name and id 500. Because
        /// that name is not the custom one, the setter's check stops there. Slot numbers outside 0
        /// to 5 throw ArgumentException.
        /// </summary>
        public void SetCustomRegister(int logger, ushort intNumber)
        {
            switch (logger)
            {
                case 0:
                    CustomSelectedRegister0 = intNumber;
                    if (SelectedRegister0.Id != intNumber)
                    SelectedRegister0 = new LoggerRegister(SelectedRegister0.Name, intNumber);
                    break;
                case 1:
                    CustomSelectedRegister1 = intNumber;
                    if (SelectedRegister1.Id != intNumber)
                        SelectedRegister1 = new LoggerRegister(SelectedRegister1.Name, intNumber);
                    break;
                case 2:
                    CustomSelectedRegister2 = intNumber;
                    if (SelectedRegister2.Id != intNumber)
                        SelectedRegister2 = new LoggerRegister(SelectedRegister2.Name, intNumber);
                    break;
                case 3:
                    CustomSelectedRegister3 = intNumber;
                    if (SelectedRegister3.Id != intNumber)
                        SelectedRegister3 = new LoggerRegister(SelectedRegister3.Name, intNumber);
                    break;
                case 4:
                    CustomSelectedRegister4 = intNumber;
                    if (SelectedRegister4.Id != intNumber)
                        SelectedRegister4 = new LoggerRegister(SelectedRegister4.Name, intNumber);
                    break;
                case 5:
                    CustomSelectedRegister5 = intNumber;
                    if (SelectedRegister5.Id != intNumber)
                        SelectedRegister5 = new LoggerRegister(SelectedRegister5.Name, intNumber);
                    break;
                default:
                    throw new ArgumentException("Invalid logger number");
            }
        }
    }
    
    /// <summary>
    /// Pairs a display name with a register id. It declares no equality members, so instances
    /// compare by reference.
    /// </summary>
    public class LoggerRegister
    {
        public string Name { get; set; }
        public ushort Id { get; set; }

        public LoggerRegister(string name, ushort id)
        {
            Name = name;
            Id = id;
        }
    }
}
