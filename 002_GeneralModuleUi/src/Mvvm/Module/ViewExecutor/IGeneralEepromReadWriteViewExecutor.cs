/*
 * Widget view executor for an EEPROM editor. It reads a range of rows, writes with an optional CRC
 * update, inserts and deletes rows, pages through rows and toggles settings visibility.
 */
using System.Collections.Generic;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Platform;

namespace GeneralModuleUi.Mvvm.Module.ViewExecutor {
    public interface IGeneralEepromReadWriteViewExecutor<TModel> : IWidgetViewExecutor<TModel>, IViewExecutor<TModel>, IWidgetViewExecutor {
        void WriteEeprom(bool isCrcUpdate);

        void DeleteRows(List<EepromDataRow> deleteRows);

        void InsertRow(EepromDataRow selectedRow);

        void ToggleSettingsVisible();

        void ReadEeprom(int startIndex, int numberOfRows);

        void ChangeVectorValuesRowsPerPage(int eepromDataRowsPerPage);

        void EepromDataNextPage();

        void EepromDataPreviousPage();
    }
}
