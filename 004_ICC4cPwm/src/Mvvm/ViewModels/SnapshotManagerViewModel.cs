/*
 * Lets the user pick a snapshot slot to load or save and choose the startup slot. Slots are shown
 * 1-based. The commands convert them to 0-based indexes for the executor, while the change
 * notifications pass the 1-based values. OnViewExecutorChange rebuilds the slot list when the
 * model's count changes, enables storing based on the model's current number, and syncs the
 * startup number. After registration the widget does a single read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using GeneralModuleUi.Dto;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Resources;
using GeneralModuleUi.Mvvm.Module.ViewModel;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class SnapshotManagerViewModel : AbstractWidgetViewModel<ISnapshotManagerViewExecutor, SnapshotManagerModel, SnapshotManagerViewModel>
    {
        private int _snapshotNumber;
        private int _startupSnapshotNumber;
        private bool _isStoreEnabled;
        private ObservableCollection<int> _snapshotNumberOptions = new ObservableCollection<int>();

        public SnapshotManagerViewModel()
        {
            // Subtracts one to get the executor's index; selecting slot 3 loads index 2, and
            // saving passes false as the second argument.
            LoadSnapshotCommand = new DelegateCommand(() => { ViewExecutorModule.LoadSnapshot(SnapshotNumber - 1); });
            SaveSnapshotCommand = new DelegateCommand(() => { ViewExecutorModule.SaveSnapshot(SnapshotNumber - 1, false); });
            SetStartUpSnapshotCommand = new DelegateCommand(() =>
            {
                ViewExecutorModule.SetStartupSnapshot(StartupSnapshotNumber - 1);
            });
        }

        public ICommand LoadSnapshotCommand { get; set; }
        public ICommand SaveSnapshotCommand { get; set; }
        public ICommand SetStartUpSnapshotCommand { get; set; }

        public ObservableCollection<int> SnapshotNumberOptions
        {
            get => _snapshotNumberOptions;
            set => SetProperty(ref _snapshotNumberOptions, value);
        }

        public int SnapshotNumber
        {
            get => _snapshotNumber;
            set
            {
                // Only a real change is reported, with the 1-based number.
                if (SetProperty(ref _snapshotNumber, value))
                {
                    ViewExecutorModule.SnapshotNumberChanged(_snapshotNumber);
                }
            }
        }

        public int StartupSnapshotNumber
        {
            get => _startupSnapshotNumber;
            set
            {if (SetProperty(ref _startupSnapshotNumber, value))
                {
                    // Also fires when OnViewExecutorChange copies the startup number from the
                    // model.
                    ViewExecutorModule.StartupSnapshotNumberChanged(_startupSnapshotNumber);
                }
            }
        }

        public bool IsStoreEnabled
        {
            get => _isStoreEnabled;
            set => SetProperty(ref _isStoreEnabled, value);
        }

        /// <summary>
        /// The model is dereferenced without a null check.
        /// </summary>
        public override void OnViewExecutorChange(SnapshotManagerModel model)
        {
            if (SnapshotNumberOptions.Count != model.NumberOfSnapshots)
            {
                // A count of 4 gives options 1 to 4. The first option is then selected, which
                // reports a change unless 1 was already selected. The count must be at least one,
                // since First() throws on an empty collection.
                SnapshotNumberOptions = new ObservableCollection<int>(Enumerable.Range(1, model.NumberOfSnapshots));
                SnapshotNumber = SnapshotNumberOptions.First();
            }

            // Storing is disabled only while the model reports number 1; any other value,
            // including 0, enables it.
            if (model.SnapshotNumber == 1)
            {
                IsStoreEnabled = false;
            }
            else
            {
                IsStoreEnabled = true;
            }

            if (StartupSnapshotNumber != model.StartupSnapshotNumber)
                StartupSnapshotNumber = model.StartupSnapshotNumber;
        }

        public override void PostRegistration()
        {
            ViewExecutorModule.ReadValues();
        }
    }
}
