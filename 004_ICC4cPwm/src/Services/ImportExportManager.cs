/*
 * Builds and reads CSV text for two kinds of data: a single column of float vector values, and a
 * table of logged values with a header row. The inherited ImportFromFile, ExportIntoFile and
 * WriteCsvToFile do the file handling. This class supplies them with a per-row parser, text
 * builders, a file filter and the extension.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Text;
using GeneralLensesModule.Services;
using GeneralModuleUi.Services;
using ICC_4c_Pwm.Utils;

namespace ICC_4c_Pwm.Services
{
    public class ImportExportManager : AbstractLensImportExportManager, IImportExportManager, ILensEepromImportExportManager
    {
        public bool ExportLoggerToCsv(List<string> columnNames, List<float[]> loggedValues, string filePath)
        {
            return WriteCsvToFile(filePath, CreateLoggerCsv(columnNames, loggedValues));
        }

        public ImmutableList<float> ImportVectorValues()
        {
            return ImportFromFile(HandleVectorPoint, "Comma-separated values (.csv)|*.csv|txt files (*.txt)|*.txt", Icc4cPwmModuleConstants.CsvExtension, ',');
        }

        public bool ExportVectorValues(List<float> vectorValues, string exportName)
        {
            return ExportIntoFile(vectorValues, CreateVectorCsv, Icc4cPwmModuleConstants.CsvExtension, "Comma-separated values (.csv)|*.csv", exportName);
        }

        private string CreateVectorCsv(List<float> vectorValues)
        {
            var sb = new StringBuilder();
            foreach (var point in vectorValues)
            {
                // Each value gets its own row followed by a space and a comma. For example, 1.5
                // becomes "1.5 ,", so the only field in the row is "1.5 ". float.Parse accepts
                // that trailing space by default.
                sb.Append($"{point.ToString(CultureInfo.InvariantCulture)} {','}");
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only the first field of a row is read; a non-numeric field makes float.Parse throw.
        /// Numbers are written and read in the invariant culture, as the comma separates fields.
        /// </summary>
        private float HandleVectorPoint(int index, string[] fields)
        {
            return float.Parse(fields[0], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each array in loggedValues is one column, and row i takes element i of every array. With
        /// columns A and B and arrays {1,2} and {3,4}, the output is "A ,B ", then "1 ,3 ", then "2
        /// ,4 ".
        /// </summary>
        private string CreateLoggerCsv(List<string> columnNames, List<float[]> loggedValues)
        {
            var sb = new StringBuilder();
            foreach (var columnName in columnNames)
            {
                sb.Append($"{columnName} {','}");
            }
            // Drops the last comma, leaving the trailing space. If columnNames is empty, the
            // builder is empty and Remove throws.
            sb.Remove(sb.Length -1, 1);
            sb.AppendLine();

            // The row count comes from the first array. First() throws on an empty list, and any
            // array shorter than the first throws when indexed.
            for (var i = 0; i < loggedValues.First().Length; i++)
            {
                foreach (var value in loggedValues)
                {
                    // Values here are formatted with the current culture, unlike CreateVectorCsv,
                    // which uses the invariant culture.
                    sb.Append($"{value[i]} {','}");
                }
                sb.Remove(sb.Length -1, 1);
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
