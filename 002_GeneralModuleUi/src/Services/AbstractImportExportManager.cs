/*
 * Base for import and export services that drives file dialogs, reads and writes files, and turns
 * failures into error message boxes. Its collaborators are property dependencies filled by Unity,
 * so they are null until the container builds the object. Import helpers pick a non-empty file
 * with HandleFilePath and read it as lines or bytes, optionally inside HandleParsingExceptions.
 * Export helpers ask for a save path and then write text or bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GeneralModuleUi.Resources;
using Unity;

namespace GeneralModuleUi.Services
{
    public abstract class AbstractImportExportManager
    {
        /// <summary>
        /// Setters are public so the container can inject, while getters stay protected for
        /// subclasses.
        /// </summary>
        [Dependency]
        public IFileHandlerManager FileHandlerManager { protected get; set; }

        [Dependency]
        public IStreamProviderManager StreamProvider { protected get; set; }

        [Dependency]
        public IFileSystemProviderManager FileSystemProviderManager { protected get; set; }

        [Dependency]
        public IErrorMessageManager ErrorMessageManager { protected get; set; }

        [Dependency]
        public IAssemblyVersionManager AssemblyVersionManager { protected get; set; }

        /// <summary>
        /// Returns null both when the dialog is cancelled and when the chosen file has zero length.
        /// Only the empty case shows a message, so callers can treat null as nothing to import.
        /// </summary>
        protected string HandleFilePath(string configFileDefaultExt, string configFileDialogFilter)
        {
            var filePath = FileHandlerManager.GetFilePathWithOpenFileDialog(configFileDefaultExt, configFileDialogFilter);
            if (filePath == null)
            {
                return null;
            }

            if (!FileSystemProviderManager.IsFileEmpty(filePath))
            {
                return filePath;
            }

            ErrorMessageManager.ShowErrorMessageBox(
                Localization.FileIsEmptyMessage,
                Localization.FileIsEmpty);

            return null;
        }

        /// <summary>
        /// Any exception raised while the delegate runs is swallowed after an error box, and
        /// default(TType) comes back: null for reference types, zero for numbers. A lazy sequence
        /// such as the one ReadFileLines returns throws only when enumerated, outside this handler,
        /// unless it is materialized inside the delegate.
        /// </summary>
        protected TType HandleParsingExceptions<TType>(Func<TType> importAction)
        {
            try
            {
                return importAction();
            }
            catch (Exception)
            {
                ErrorMessageManager.ShowErrorMessageBox(
                    Localization.FileReadingErrorMessage,
                    Localization.FileReadingError);
            }

            return default(TType);
        }

        /// <summary>
        /// Returns false when the save dialog is cancelled or the write fails. The values are
        /// turned into text only after a path has been chosen.
        /// </summary>
        protected bool ExportIntoFile<TType>(
            TType valuesToExport,
            ValuesAsStringFunc<TType, string> getValuesAsStringAction,
            string fileExtension,
            string fileFilter,
            string fileName)
        {
            var filePath = FileHandlerManager.GetFilePathWithSaveFileDialog(fileName, fileExtension, fileFilter);
            return filePath != null && WriteCsvToFile(filePath, getValuesAsStringAction(valuesToExport));
        }

        /// <summary>
        /// Only IOException, such as a file locked by another program, is reported as file in use.
        /// Other exceptions, such as UnauthorizedAccessException, propagate to the caller.
        /// </summary>
        protected bool WriteCsvToFile(
            string filePath,
            string csv)
        {
            try
            {
                FileSystemProviderManager.WriteToFile(filePath, csv);
                return true;
            }
            catch (IOException)
            {
                ErrorMessageManager.ShowErrorMessageBox(
                    Localization.FileInUseMessage,
                    Localization.FileInUse);
            }

            return false;
        }

        protected bool ExportIntoFile(
            byte[] valuesToExport,
            string fileExtension,
            string fileFilter,
            string fileName)
        {
            var filePath = FileHandlerManager.GetFilePathWithSaveFileDialog(fileName, fileExtension, fileFilter);
            return filePath != null && WriteBytesToFile(filePath, valuesToExport);
        }

        private bool WriteBytesToFile(string filePath, byte[] bytes)
        {
            try
            {
                FileSystemProviderManager.WriteBytesToFile(filePath, bytes);
                return true;
            }
            catch (IOException)
            {
                ErrorMessageManager.ShowErrorMessageBox(
                    Localization.FileInUseMessage,
                    Localization.FileInUse);
            }

            return false;
        }

        /// <summary>
        /// Lazy iterator: the file opens only when enumeration starts and stays open until
        /// enumeration ends or is disposed. Each line is passed with its zero-based index, and with
        /// no delimiters the whole line is a single field. A null path yields an empty sequence.
        /// </summary>
        protected IEnumerable<TType> ReadFileLines<TType>(
            string filePath,
            FileLineFunc<int, string[], TType> handleFileLine,
            params char[] delimiters)
        {
            if (filePath == null)
            {
                yield break;
            }

            using (var reader = StreamProvider.GetReader(filePath))
            {
                var index = 0;
                while (true)
                {
                    var line = reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }

                    if (delimiters.Length > 0)
                    {
                        // Split keeps empty fields, so "1,,3" split on ',' gives three fields, the
                        // middle one empty.
                        yield return handleFileLine(index, line.Split(delimiters));
                    }
                    else
                    {
                        yield return handleFileLine(index, new[] { line });
                    }

                    ++index;
                }
            }
        }

        /// <summary>
        /// When a line handler throws this, ReadFileLinesList restarts the whole read in hex mode.
        /// </summary>
        public class BytesInHexFormatException : Exception
        {
            public BytesInHexFormatException()
            {
            }
        }

        /// <summary>
        /// Reads every line eagerly and flattens the items each handler call returns into one list.
        /// On a BytesInHexFormatException the lines read so far are discarded and the file is read
        /// again from the start with isHexFormat true. Any other exception propagates, and the
        /// partial list is lost.
        /// </summary>
        protected IList<TType> ReadFileLinesList<TType>(
            string filePath,
            FileLineFunc<int, bool, string[], IEnumerable<TType>> handleFileLine,
            bool isHexFormat = false,
            params char[] delimiters)
        {
            var list = new List<TType>();

            if (filePath == null)
            {
                return list;
            }

            using (var reader = StreamProvider.GetReader(filePath))
            {
                var index = 0;
                while (true)
                {
                    var line = reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }

                    try
                    {
                        list.AddRange(delimiters.Length > 0
                            ? handleFileLine(index, isHexFormat, line.Split(delimiters)).ToList()
                            : handleFileLine(index, isHexFormat, new[] { line }).ToList());

                        ++index;
                    }
                    catch (Exception ex)
                    {
                        if (ex is BytesInHexFormatException)
                        {
                            // The retry opens a fresh reader, and leaving the using block through
                            // this return disposes the current one.
                            return ReadFileLinesList(
                                filePath,
                                handleFileLine,
                                true,
                                delimiters);
                        }

                        throw;
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Reads the whole file into a byte array sized from its length on disk, opening it
        /// directly rather than through StreamProvider. A null path yields null.
        /// </summary>
        protected byte[] ReadFileContent(string filePath)
        {
            if (filePath == null)
            {
                return null;
            }

            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (var reader = new BinaryReader(stream))
            {
                var fileLength = new FileInfo(filePath).Length;
                var bytes = reader.ReadBytes((int) fileLength);

                return bytes;
            }
        }

        /// <summary>
        /// Line handlers receive the zero-based line index and the row's fields; the second form
        /// also receives the hex-mode flag.
        /// </summary>
        protected delegate TResult FileLineFunc<TIndex, TStringArray, TResult>(TIndex index, TStringArray rowFields);
        protected delegate TResult FileLineFunc<TIndex, TBool, TStringArray, TResult>(TIndex index, TBool isHexFormat, TStringArray rowFields);
        /// <summary>
        /// Turns the values to export into the text written to the file.
        /// </summary>
        protected delegate TResult ValuesAsStringFunc<TString, TResult>(TString arg1);
    }
}
