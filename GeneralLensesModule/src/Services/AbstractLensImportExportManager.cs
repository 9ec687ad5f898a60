using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using GeneralModuleUi;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Services;

namespace GeneralLensesModule.Services
{
    /// <summary>
    /// Lens EEPROM rows go to CSV as "index,byte,byte,..." (decimal), and readable as one hex line a
    /// row.
    /// </summary>
    public abstract class AbstractLensImportExportManager : AbstractImportExportManager, ILensEepromImportExportManager
    {
        public IList<EepromDataRow> ImportEeprom(int rowLength)
        {
            var filePath = HandleFilePath(GeneralModuleUiConstants.CsvExtension, GeneralModuleUiConstants.CsvDialogFilter);
            // A null path means no file was chosen, and then null is returned. Field 0 is the row
            // index and up to rowLength bytes follow it. Extra fields are dropped, and fewer
            // fields give a shorter row. A value outside 0..255 fails byte.Parse.
            return filePath == null ? null : HandleParsingExceptions(() => ReadFileLines(filePath,
                    (index, fields) => new EepromDataRow(int.Parse(fields[0], CultureInfo.InvariantCulture),
                        fields.Skip(1).Take(rowLength).Select(field => byte.Parse(field, CultureInfo.InvariantCulture)).ToArray()),
                    GeneralModuleUiConstants.CsvDelimiter).ToList());
        }

        public bool ExportEeprom(IEnumerable<EepromDataRow> rows)
        {
            // Invariant culture and "," keep this readable by ImportEeprom. For example, index 16
            // with bytes 1 and 255 gives "16,1,255". Rows stay in the given order, joined by "\n".
            return ExportIntoFile(rows.ToList(), values => string.Join("\n", values.Select(row => string.Join(",",
                    new[] {row.Index.ToString(CultureInfo.InvariantCulture)}.Concat(row.Bytes.Select(value => value.ToString(CultureInfo.InvariantCulture)))))),
                GeneralModuleUiConstants.CsvExtension, GeneralModuleUiConstants.CsvDialogFilter, GeneralModuleUiConstants.DefaultExportFileName);
        }

        public bool ExportReadableEeprom(IEnumerable<EepromDataRow> rows)
        {
            // For example, index 16 with bytes 1 and 255 gives "0x0010: 01 FF". X4 is only a
            // minimum width, so indexes above 0xFFFF get more digits.
            return ExportIntoFile(rows.ToList(), values => string.Join("\n", values.Select(row => $"0x{row.Index:X4}: {string.Join(" ", row.Bytes.Select(value => value.ToString("X2")))}")),
                ".txt", GeneralModuleUiConstants.TxtDialogFilter, GeneralModuleUiConstants.DefaultExportFileName);
        }

        /// <summary>
        /// One value a line from a file the user chooses; null when none is chosen or it cannot be
        /// read.
        /// </summary>
        protected ImmutableList<float> ImportFromFile(FileLineFunc<int, string[], float> handleLine, string filter, string extension, char delimiter)
        {
            var filePath = HandleFilePath(extension, filter);
            return filePath == null ? null : HandleParsingExceptions(() => ReadFileLines(filePath, handleLine, delimiter).ToImmutableList());
        }
    }
}
