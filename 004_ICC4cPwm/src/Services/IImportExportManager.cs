using System.Collections.Generic;
using System.Collections.Immutable;
using GeneralLensesModule.Services;

namespace ICC_4c_Pwm.Services
{
    /// <summary>
    /// Interface specifier for the import export manager.
    /// </summary>
    public interface IImportExportManager : ILensEepromImportExportManager
    {
        /// <summary>
        /// Export the values from the board logger to a csv file.
        /// </summary>
        /// <param name="columnNames">The names of every logged column.</param>
        /// <param name="loggedValues">All the logged values.</param>
        /// <param name="filePath">The export path.</param>
        /// <returns>True if the export worked false otherwise.</returns>
        bool ExportLoggerToCsv(List<string> columnNames, List<float[]> loggedValues, string filePath);
        /// <summary>
        /// Returns null when nothing is imported, so callers must check before use.
        /// </summary>
        ImmutableList<float>? ImportVectorValues();
        /// <summary>
        /// Exports the vector under the given name and reports success as a boolean.
        /// </summary>
        bool ExportVectorValues(List<float> vectorValues, string exportName);
    }
}
