/*
 * Mirrors an EEPROM read/write model into bindable properties and turns UI commands into calls on
 * the view executor. The commands read the backing fields when they run, so ReadEeprom and
 * WriteEeprom use the start index, row count and CRC flag bound at that moment.
 * OnViewExecutorChange copies each model value only when it differs. It sets the page offset and
 * total row count before the rendered rows, because the EepromData setter builds the page label
 * from those two values. A change of rows per page, from the UI or the model, is sent back to the
 * executor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using Prism.Commands;

namespace GeneralModuleUi.Mvvm.Module.ViewModel {
    public abstract class AbstractEepromReadWriteViewModel<TViewExecutor, TModel, TViewModel> : 
        AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>
        where TViewExecutor : IGeneralEepromReadWriteViewExecutor<TModel>
        where TModel : AbstractEepromReadWriteModel
        where TViewModel : AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>{

        public AbstractEepromReadWriteViewModel() {
            // The lambdas capture fields rather than values, so _startIndex, _numberOfRows and
            // _isCrcUpdate are read each time a command executes. AddRowCommand passes null to
            // InsertRow, the same argument InsertRow(object) sends for an empty selection.
            ReadEepromCommand = new DelegateCommand(() => ViewExecutorModule.ReadEeprom(_startIndex, _numberOfRows));
            WriteEepromCommand = new DelegateCommand(() => ViewExecutorModule.WriteEeprom(_isCrcUpdate));
            DeleteRowsCommand = new DelegateCommand<object>(DeleteRows);
            InsertRowCommand = new DelegateCommand<object>(InsertRow);
            AddRowCommand = new DelegateCommand(() => ViewExecutorModule.InsertRow(null));
            ToggleSettingsCommand = new DelegateCommand(() => ViewExecutorModule.ToggleSettingsVisible());
            NextPageCommand = new DelegateCommand(() => ViewExecutorModule.EepromDataNextPage());
            PreviousPageCommand = new DelegateCommand(() => ViewExecutorModule.EepromDataPreviousPage());

            StartIndex = 0;
        }

        /// <summary>
        /// Expects the selection as an IList whose items are all EepromDataRow, since Cast throws
        /// for any other item type. The rows are copied into a new list before being handed to the
        /// executor.
        /// </summary>
        protected void DeleteRows(object rowsToDelete) {
            var rows = (IList) rowsToDelete;
            var l = rows.Cast<EepromDataRow>().ToList();
            ViewExecutorModule.DeleteRows(l);
        }

        /// <summary>
        /// Uses the last row of the selection as the insertion point, or null when nothing is
        /// selected. With rows A, B and C selected, C is passed.
        /// </summary>
        protected void InsertRow(object rowsToDelete) {
            var rows = (IList) rowsToDelete;
            var l = rows.Cast<EepromDataRow>().ToList();
            ViewExecutorModule.InsertRow(l.Count == 0 ? null : l.Last());
        }

        public ICommand ReadEepromCommand { get; set; }
        public ICommand WriteEepromCommand { get; set; }
        public ICommand DeleteRowsCommand { get; set; }
        public ICommand InsertRowCommand { get; set; }
        public ICommand AddRowCommand { get; set; }
        public ICommand ToggleSettingsCommand { get; set; }
        public ICommand NextPageCommand { get; set; }
        public ICommand PreviousPageCommand { get; set; }

        public ObservableCollection<EepromDataRow> EepromData {
            get => _eepromData;
            set {
                SetProperty(ref _eepromData, value);
                // The label uses the offset and total row count already held, so those must be set
                // before this collection. With offset 20, 10 rendered rows and 100 total rows it
                // reads "20-29 / 99". An empty page at offset 0 gives 0+0-1 = -1, clamped to 0,
                // and a total of 0 is likewise clamped from -1, giving "0-0 / 0".
                var realMaxRenderedPage = EepromDataPageOffset + _eepromData.Count - 1;
                realMaxRenderedPage = realMaxRenderedPage <= 0 ? 0 : realMaxRenderedPage;
                var realEepromDataNumberOfRows = EepromDataNumberOfRows - 1;
                realEepromDataNumberOfRows = realEepromDataNumberOfRows < 0 ? 0 : realEepromDataNumberOfRows;
                PageDescription = $"{EepromDataPageOffset}-{realMaxRenderedPage} / {realEepromDataNumberOfRows}";
            }
        }

        public bool IsCrcUpdate { get => _isCrcUpdate; set => SetProperty(ref _isCrcUpdate, value); }

        public string PageDescription {
            get => _pageDescription;
            set => SetProperty(ref _pageDescription, value);
        }

        public Visibility ProgressVisibility {
            get => _progressVisibility;
            set => SetProperty(ref _progressVisibility, value);
        }

        public Visibility DoNotPowerOffVisibility {
            get => _doNotPowerOffVisibility;
            set => SetProperty(ref _doNotPowerOffVisibility, value);
        }

        public bool IsSettingVisible {
            get => _isSettingsVisible;
            set => SetProperty(ref _isSettingsVisible, value);
        }

        /// <summary>
        /// OnViewExecutorChange keeps this as the inverse of IsSettingVisible and updates it only
        /// when it equals the model's flag, that is, when the two are out of step.
        /// </summary>
        public bool IsSettingsHidden {
            get => _isSettingsesHidden;
            set => SetProperty(ref _isSettingsesHidden, value);
        }

        public int StartIndex {
            get => _startIndex;
            set => SetProperty(ref _startIndex, value);
        }

        public int NumberOfRows {
            get => _numberOfRows;
            set => SetProperty(ref _numberOfRows, value);
        }

        public bool IsRwFinished {
            get => _isRwFinished;
            set => SetProperty(ref _isRwFinished, value);
        }
        
        public bool IsDoNotTurnOffMessageCollapsed {
            get => _isDoNotTurnOffMessageCollapsed;
            set => SetProperty(ref _isDoNotTurnOffMessageCollapsed, value);
        }

        public double Progress {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }


        public ObservableCollection<int> RowsPerPageOptions {
            get => _rowsPerPageOptions;
            set => SetProperty(ref _rowsPerPageOptions, value);
        }

        public int EepromDataPageOffset {
            get => _eepromDataPageOffset;
            set => SetProperty(ref _eepromDataPageOffset, value);
        }

        public int EepromDataNumberOfRows {
            get => _eepromDataNumberOfRows;
            set => SetProperty(ref _eepromDataNumberOfRows, value);
        }

        public int EepromDataRowsPerPage {
            get => _eepromDataRowsPerPage;
            set {
                SetProperty(ref _eepromDataRowsPerPage, value);
                // Called on every set, even when SetProperty finds the value unchanged.
                ViewExecutorModule.ChangeVectorValuesRowsPerPage(_eepromDataRowsPerPage);
            }
        }

        private bool _isSettingsVisible;
        private bool _isSettingsesHidden;
        private int _startIndex;
        private int _numberOfRows;
        private Visibility _progressVisibility;
        private bool _isRwFinished;
        
        private ObservableCollection<EepromDataRow> _eepromData = new ObservableCollection<EepromDataRow>();
        private int _eepromDataPageOffset;
        private int _eepromDataNumberOfRows;
        private int _eepromDataRowsPerPage;
        private ObservableCollection<int> _rowsPerPageOptions = new ObservableCollection<int>() {10, 20, 50, 100};
        private string _pageDescription;
        private double _progress;
        /// <summary>
        /// Defaults to true, so writes ask for a CRC update unless the user clears the option.
        /// </summary>
        private bool _isCrcUpdate = true;
        private bool _isDoNotTurnOffMessageCollapsed;
        private Visibility _doNotPowerOffVisibility;

        public override void PostRegistration() {
            // StartIndex is 0 from the constructor, and NumberOfRows is 0 unless it was set before
            // this runs.
            ViewExecutorModule.ReadEeprom(StartIndex, NumberOfRows);
        }

        public override void OnViewExecutorChange(TModel model) {
            // Each property is assigned only when it differs from the model, so unchanged values
            // raise no change notification and EepromDataRowsPerPage does not call back into the
            // executor.
            if (IsSettingVisible != model.IsSettingVisible) {
                IsSettingVisible = model.IsSettingVisible;
            }

            if (IsSettingsHidden == model.IsSettingVisible) {
                IsSettingsHidden = !model.IsSettingVisible;
            }

            if (IsRwFinished != model.IsRwFinished) {
                IsRwFinished = model.IsRwFinished;
                // The progress bar shows while a read or write runs and collapses once
                // IsRwFinished is true.
                ProgressVisibility = IsRwFinished ? Visibility.Collapsed : Visibility.Visible;
            }

            if (EepromDataPageOffset != model.EepromDataPageOffset) {
                EepromDataPageOffset = model.EepromDataPageOffset;
            }

            if (EepromDataRowsPerPage != model.EepromDataRowsPerPage) {
                EepromDataRowsPerPage = model.EepromDataRowsPerPage;
            }

            if (EepromDataNumberOfRows != model.EepromDataNumberOfRows) {
                EepromDataNumberOfRows = model.EepromDataNumberOfRows;
            }

            // Compares collection references, so only a new collection instance from the model
            // rebuilds the page label. Changes made inside the same collection do not.
            if (EepromData != model.RenderedEepromData) {
                EepromData = model.RenderedEepromData;
            }

            // Doubles are compared with a 0.0001 tolerance, so smaller differences leave Progress
            // unchanged.
            if (Math.Abs(Progress - model.Progress) > 0.0001) {
                Progress = model.Progress;
            }
            
            
            if (IsDoNotTurnOffMessageCollapsed != model.IsDoNotTurnOffMessageCollapsed) {
                IsDoNotTurnOffMessageCollapsed = model.IsDoNotTurnOffMessageCollapsed;
                // The do-not-power-off warning is visible whenever the model's collapsed flag is
                // false.
                DoNotPowerOffVisibility = IsDoNotTurnOffMessageCollapsed ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
