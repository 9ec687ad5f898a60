/*
 * Reads, edits and writes a device EEPROM shown as fixed-length byte rows, leaving device access,
 * CRC handling and state dispatch to subclasses. ReadEeprom clamps its range, clears the model and
 * reads on a background task through GetEepromRow. GetEepromRow fetches BytesPerMessage-sized
 * blocks and slices them into rows, and the whole EEPROM is then CRC-checked before the rows are
 * dispatched. WriteEeprom asks for confirmation, unlocks, writes, pauses polling while the device
 * reparses, reloads with CRC, locks and resumes polling. Paging keeps RenderedEepromData a window
 * over EepromData.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using OptoProductModuleApi.Dtos;
using GeneralModuleCore.Services;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Resources;
using Localization = GeneralModuleUi.Resources.Localization;
using GeneralModuleUi.Services;
using Unity;
using Unity.Interception.Utilities;

namespace GeneralModuleUi.Mvvm.Module.ViewExecutor
{
    public abstract class AbstractGeneralEepromReadWriteExecutor<TModel> : AbstractWidgetViewExecutor<TModel> where TModel : AbstractEepromReadWriteModel
    {
        /// <summary>
        /// Upper address bound used by clamping, row reads and the full CRC read; unlike the other
        /// sizes it can change through UpdateMaxEepromIndex.
        /// </summary>
        protected int MaxEepromIndex;
        protected readonly int EepromRowLength;
        protected readonly int ReparseEepromInterval;
        protected readonly int BytesPerMessage;

        protected abstract byte[] GetEepromBytes(int currentIndex, int length);
        protected abstract void UpdateEepromCrc(IEepromStructure eepromStructure);
        protected abstract void SetEepromBytes(int index, byte[] bytes);
        protected abstract void ReparseEeprom();
        public abstract void ToggleSettingsVisible();
        protected abstract void DispatchChangeEepromDataAction(List<EepromDataRow> eepromData);
        public abstract bool IsEepromCrcValid(List<EepromDataRow> eepromData);
        public abstract List<EepromDataRow> GetEepromDataWithUpdatedCrcAfterWrite();
        public abstract void LockEepromWriting();
        public abstract void UnlockEepromWriting();
        public abstract void WriteNewEepromValuesWithCrc(bool isCrcUpdate);

        /// <summary>
        /// Injected through a Unity property; used to pause the widget's electronic-id polling
        /// while the device reparses after a write.
        /// </summary>
        [Dependency] public IPollingPauseManager PollingPauseManager { private get; set; }
        
        protected AbstractGeneralEepromReadWriteExecutor(int maxEepromIndex, int eepromRowLength, int reparseEepromInterval, int bytesPerMessage)
        {
            MaxEepromIndex = maxEepromIndex;
            EepromRowLength = eepromRowLength;
            ReparseEepromInterval = reparseEepromInterval;
            BytesPerMessage = bytesPerMessage;
        }
        
        protected void ShowExportFailOrSuccessNotification(bool success)
        {
            if (success)
            {
                ShowNotification(Localization.ExportSuccess, ENotificationType.Success);
            }
            else
            {
                ShowNotification(Localization.ExportFailed, ENotificationType.Error);
            }
        }

        public void UpdateMaxEepromIndex(int maxEepromIndex)
        {
            MaxEepromIndex = maxEepromIndex;
        }

        public void DeleteRows(List<EepromDataRow> deleteRows)
        {
            // Builds a new collection with every row not equal to any row in deleteRows, so all
            // rows equal to a deleted one go as well.
            Model.EepromData = new ObservableCollection<EepromDataRow>(Model.EepromData
                .Where(p => deleteRows.All(p2 => !p2.Equals(p))));
            PropagateModelChange(Model);
        }

        public void InsertRow(EepromDataRow selectedRow)
        {
            // With no selection, a blank row is appended one row length after the last row, or at
            // address 0 when the list is empty; e.g. last index 24 and row length 8 give 32.
            if (selectedRow == null)
            {
                Model.EepromData.Add(Model.EepromData.Count != 0 ? new EepromDataRow(Model.EepromData.Last().Index + EepromRowLength, new byte[EepromRowLength]) : new EepromDataRow(0, new byte[EepromRowLength]));
            }
            else
            {
                // The blank row goes just after the first row equal to the selection and reuses
                // its Index. If no row matches, IndexOf returns -1, so the row lands at position
                // 0. This edits the collection in place, unlike DeleteRows.
                Model.EepromData.Insert(Model.EepromData.IndexOf(Model.EepromData.FirstOrDefault(row => row.Equals(selectedRow))) + 1, new EepromDataRow(selectedRow.Index, new byte[EepromRowLength]));
            }
            PropagateModelChange(Model);
        }

        public void ReadEeprom(int startIndex, int numberOfRows)
        {
            startIndex = CropStartIndex(startIndex);
            numberOfRows = CropNumberOfRows(numberOfRows);

            Model.EepromData = new ObservableCollection<EepromDataRow>();
            UpdateRenderedEepromData();
            Model.Progress = 0;
            Model.IsRwFinished = false;
            PropagateModelChange(Model);
            
            Task.Run(() => ReadEepromBytes(startIndex, numberOfRows));
        }

        private int CropNumberOfRows(int numberOfRows)
        {
            // Caps the row count at the number of whole rows in the EEPROM; e.g. MaxEepromIndex
            // 256 and row length 8 allow at most 32 rows.
            numberOfRows = numberOfRows > (MaxEepromIndex / EepromRowLength) ? (MaxEepromIndex / EepromRowLength) : numberOfRows;
            return numberOfRows;
        }

        private int CropStartIndex(int startIndex)
        {
            // Negative starts become 0, then anything past the last full row is pulled back; e.g.
            // with 256 and 8, a start of 300 becomes 248.
            startIndex = startIndex < 0 ? 0 : startIndex;
            startIndex = startIndex > MaxEepromIndex - EepromRowLength ? MaxEepromIndex - EepromRowLength : startIndex;
            return startIndex;
        }

        private void ReadEepromBytes(int startIndex, int numberOfRows)
        {
            var eepromData = GetEepromRow(numberOfRows, startIndex).ToList();
            // A read that starts at 0 and spans every row is reused for the CRC check; otherwise
            // the whole EEPROM is read again, which restarts Progress.
            var fullCrcData = (startIndex == 0 && numberOfRows >= MaxEepromIndex / EepromRowLength) 
                ? eepromData : GetEepromRow(MaxEepromIndex / EepromRowLength, 0).ToList();
            ValidateEepromCrc(fullCrcData);
            DispatchChangeEepromDataAction(eepromData);

            UpdateRenderedEepromData();
            Model.IsRwFinished = true;
            PropagateModelChange(Model);
        }

        protected void ValidateEepromCrc(List<EepromDataRow> eepromData)
        {
            if (!IsEepromCrcValid(eepromData))
            {
                ShowNotification(Localization.EepromCrcViolation, ENotificationType.Error);
            }
        }
        
        public void ChangeVectorValuesRowsPerPage(int eepromDataRowsPerPage)
        {
            Model.EepromDataRowsPerPage = eepromDataRowsPerPage;
            UpdateRenderedEepromData();
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Lazy iterator: nothing is read and Progress is not reset until enumeration starts, as
        /// ToList does in ReadEepromBytes. Progress rises by 100 / numberOfRows per row.
        /// </summary>
        protected IEnumerable<EepromDataRow> GetEepromRow(int numberOfRows, int startIndex)
        {
            Model.Progress = 0;
            PropagateModelChange(Model);
            var progressPerEepromRow = 100.0 / numberOfRows;
            var bytesPerEepromRow = EepromRowLength;
            var lastIndex = startIndex;
            // The first block is always BytesPerMessage long, and a null result ends the sequence
            // with no rows.
            var eepromBytes = GetEepromBytes(startIndex, BytesPerMessage);
            if (eepromBytes == null) 
            { 
                yield break; 
            }
            for (var i = 0; i < numberOfRows; i++)
            {
                var index = startIndex + i * EepromRowLength;
                // A new block is fetched when the row would not fit in the current one. E.g. with
                // 32-byte messages and 8-byte rows from 0, rows 0 to 24 come from the first block,
                // and row 32 reads min(32, remaining rows × 8) bytes at 32.
                if (lastIndex + BytesPerMessage - EepromRowLength < index)
                {
                    lastIndex = index;
                    eepromBytes = GetEepromBytes(index, System.Math.Min(BytesPerMessage, ((numberOfRows - i) * EepromRowLength)));
                }

                // A row that runs past MaxEepromIndex becomes the last one by pushing i to
                // numberOfRows.
                if (index + bytesPerEepromRow > MaxEepromIndex)
                {
                    bytesPerEepromRow = index + bytesPerEepromRow - MaxEepromIndex;
                    i = numberOfRows;
                }
                Model.Progress += progressPerEepromRow;
                PropagateModelChange(Model);
                
                byte[] data = new byte[EepromRowLength];
                // An empty block yields a row with an empty byte array instead of a copy.
                if (eepromBytes.Length == 0)
                {
                    data = eepromBytes;
                }
                else
                {
                    System.Array.Copy(eepromBytes, index - lastIndex, data, 0, EepromRowLength);
                }

                yield return (new EepromDataRow(index, data));
            }
        }

        public void WriteEeprom(bool isCrcUpdate)
        {
            // Progress is reset on the caller's thread; everything else, including the
            // confirmation dialog, runs on a background task.
            Model.Progress = 0;
            Task.Run(() =>
            {
                Model.IsRwFinished = false;
                PropagateModelChange(Model);
                WriteNewEepromValues(isCrcUpdate);
                Model.IsRwFinished = true;
                Model.IsDoNotTurnOffMessageCollapsed = true;
                PropagateModelChange(Model);
            });
        }

        private void WriteNewEepromValues(bool isCrcUpdate)
        {
            if (Model.EepromData.Any())
            {
                if (IsWritingConfirmed())
                {
                    Model.IsDoNotTurnOffMessageCollapsed = false;
                    PropagateModelChange(Model);
                    UnlockEepromWriting();
                    WriteNewEepromValuesWithCrc(isCrcUpdate);
                    // Polling for this widget's electronic id stays paused from after the write
                    // until after the reparse wait and the CRC reload.
                    PollingPauseManager.PausePolling(WidgetId.ElectronicId);
                    ReparseEeprom();
                    // These steps add 2 in total; WriteValues spreads 98 over its messages, so
                    // together they reach 100.
                    Model.Progress += 0.5;
                    System.Threading.Thread.Sleep(ReparseEepromInterval);
                    Model.Progress += 1;
                    UpdateRenderedDataWithCrc();
                    Model.Progress += 0.5;
                    LockEepromWriting();
                    PollingPauseManager.RestartPolling(WidgetId.ElectronicId);
                }
            }
        }

        private void UpdateRenderedDataWithCrc()
        {
            var rows = GetEepromDataWithUpdatedCrcAfterWrite();
            DispatchChangeEepromDataAction(rows);
            UpdateRenderedEepromData();
        }

        private static bool IsWritingConfirmed()
        {
            return MessageBox.Show(Localization.ConfirmEepromRewriteMessage, Localization.ConfirmEepromRewriteHeader, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }

        protected void WriteValues()
        {
            Model.Progress = 0;
            PropagateModelChange(Model);
            // 98 divided by the number of messages; e.g. 16 rows of 8 bytes with 32-byte messages
            // is 4 rows per message, so 4 messages get 24.5 each.
            double progressPerEepromRow = 98.0 / (Model.EepromData.Count / (((double)BytesPerMessage) / ((double) EepromRowLength)));
            byte[] eepromData = new byte[Model.EepromData.Count * EepromRowLength];
            var firstIndex = Model.EepromData.First().Index;
            if (Model.EepromData.Count == 1)
            {
                eepromData = Model.EepromData.First().Bytes;
            }
            else
            {
                // Each row is copied at its address relative to the first row, so the buffer is
                // laid out by address, not by row order.
                Model.EepromData.ForEach(eepromRow =>
                    System.Array.Copy(eepromRow.Bytes, 0, eepromData, eepromRow.Index - firstIndex, eepromRow.Bytes.Length));
            }
            
            // Sends the buffer in BytesPerMessage chunks at firstIndex plus the offset, and the
            // last chunk holds only what is left; e.g. 40 bytes with 32-byte messages are sent as
            // 32, then 8.
            for (int i = 0; i < eepromData.Length; i+=BytesPerMessage)
            {
                Model.Progress += progressPerEepromRow;
                PropagateModelChange(Model);
                SetEepromBytes(firstIndex + i, i + BytesPerMessage > eepromData.Length ? GeneralModuleCore.Resources.GeneralModuleCoreConstants.SubArray(eepromData, i, eepromData.Length - i) : GeneralModuleCore.Resources.GeneralModuleCoreConstants.SubArray(eepromData, i, BytesPerMessage));
            }
        }

        public void EepromDataNextPage()
        {
            // Advances only while the next offset still points at an existing row, so the last
            // page stays in view.
            if (Model.EepromDataPageOffset >= 0)
            {
                var nextOffset = Model.EepromDataPageOffset + Model.EepromDataRowsPerPage;
                if (nextOffset < Model.EepromData.Count)
                {
                    Model.EepromDataPageOffset = nextOffset;
                    UpdateRenderedEepromData();
                    PropagateModelChange(Model);
                }
            }
        }
        
        public void EepromDataPreviousPage()
        {
            if (Model.EepromDataPageOffset >= 0)
            {
                var nextOffset = Model.EepromDataPageOffset - Model.EepromDataRowsPerPage;
                Model.EepromDataPageOffset = nextOffset >= 0 ? nextOffset : 0;
                UpdateRenderedEepromData();
                PropagateModelChange(Model);
            }
        }
        
        /// <summary>
        /// Rebuilds the visible window and the row count without propagating; each caller
        /// propagates afterwards.
        /// </summary>
        private void UpdateRenderedEepromData()
        {
            Model.RenderedEepromData = new ObservableCollection<EepromDataRow>(Model.EepromData.Skip(Model.EepromDataPageOffset).Take(Model.EepromDataRowsPerPage));
            Model.EepromDataNumberOfRows = Model.EepromData.Count;
        }
    }
}
