/*
 * Carries the state of an EEPROM read/write widget: the full list of rows, the rows shown on the
 * current page, paging numbers, progress, and flags for settings visibility, finished read/write
 * and the do-not-turn-off message. The executor replaces these values and then propagates the
 * whole model. The model has no logic beyond storing what the constructor is given.
 */
using System;
using System.Collections.ObjectModel;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Services;

namespace GeneralModuleUi.Mvvm.Module.Model
{
    public abstract class AbstractEepromReadWriteModel : AbstractWidgetModel
    {
        public ObservableCollection<EepromDataRow> EepromData { get; set; }
        /// <summary>
        /// Holds at most EepromDataRowsPerPage rows, starting at EepromDataPageOffset, each time
        /// the executor rebuilds it.
        /// </summary>
        public ObservableCollection<EepromDataRow> RenderedEepromData { get; set; }
        public bool IsSettingVisible { get; set; }
        public bool IsRwFinished { get; set; }
        public bool IsDoNotTurnOffMessageCollapsed { get; set; }
        public double Progress { get; set; }
        public int EepromDataPageOffset { get; set; }
        public int EepromDataRowsPerPage { get; set; }
        public int EepromDataNumberOfRows { get; set; }

        public AbstractEepromReadWriteModel(ActionButtonContextMenuItem[] actionList, 
            ObservableCollection<EepromDataRow> eepromData, ObservableCollection<EepromDataRow> renderedEepromData, bool isSettingVisible, 
            bool isRwFinished, int eepromDataPageOffset, int eepromDataRowsPerPage, int eepromDataNumberOfRows, double progress, bool isDoNotTurnOffMessageCollapsed) : base(actionList)
        {
            EepromData = eepromData;
            IsSettingVisible = isSettingVisible;
            IsRwFinished = isRwFinished;
            EepromDataPageOffset = eepromDataPageOffset;
            EepromDataRowsPerPage = eepromDataRowsPerPage;
            EepromDataNumberOfRows = eepromDataNumberOfRows;
            Progress = progress;
            IsDoNotTurnOffMessageCollapsed = isDoNotTurnOffMessageCollapsed;
            RenderedEepromData = renderedEepromData;
        }
    }
}
