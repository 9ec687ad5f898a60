using System.Collections.Generic;
using GeneralModuleUi.Dto;

namespace GeneralLensesModule.Services
{
    /// <summary>
    /// Imports and exports the EEPROM rows of a lens as files the user chooses.
    /// </summary>
    public interface ILensEepromImportExportManager
    {
        /// <summary>
        /// Null when no file is chosen or it cannot be read.
        /// </summary>
        IList<EepromDataRow> ImportEeprom(int rowLength);

        bool ExportEeprom(IEnumerable<EepromDataRow> rows);

        bool ExportReadableEeprom(IEnumerable<EepromDataRow> rows);
    }
}
