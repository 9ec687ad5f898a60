using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GeneralModuleUi.Dto;
using GeneralXprActuatorsModule.Mvvm.ViewExecutors;
using GeneralXprActuatorsModule.Services.EepromDecoders;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using Xunit;

namespace BelnoVia.Tests.ICC4cPwm
{
    /// <summary>
    /// The EEPROM, XPR waveform, channel status and logger widgets, each from its view executor
    /// down to the simulated board.
    /// </summary>
    public class EepromAndLoggerWidgetTests
    {
        private readonly Icc4CPwmModule _module = new Icc4CPwmModule();

        private static void WaitFor(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, 5000));

        /// <summary>
        /// An XPR EEPROM of version 14 whose axes have 2.5 µm/mA, with its checksum.
        /// </summary>
        private static byte[] XprEeprom()
        {
            // Version 14 at byte 0; each axis takes 12 bytes from offset 20: 2.5 at 20 and 32,
            // 1000 at 24 and 36.
            var bytes = new byte[64];
            bytes[0] = 14;
            foreach (var axis in new[] {0, 1})
            {
                BitConverter.GetBytes(2.5f).CopyTo(bytes, 20 + 12 * axis);
                BitConverter.GetBytes(1000f).CopyTo(bytes, 24 + 12 * axis);
            }

            // The checksum is computed last, over the filled buffer, and stored at offset 2; any
            // later byte change would break it.
            BitConverter.GetBytes(AbstractXprEepromStructureDecoderV14.Checksum(bytes)).CopyTo(bytes, 2);
            return bytes;
        }

        [Fact]
        public void LensEepromOfAnEl1230IsReadAsLongAsItSaysAndWrittenBack()
        {
            var eeprom = new byte[64];
            eeprom[0] = 16;
            // Version 16 reports its length as 48 at offset 30; at 8 bytes per row that is the 6
            // rows expected.
            BitConverter.GetBytes((ushort) 48).CopyTo(eeprom, 30);
            _module.WriteEeprom(eeprom);
            // Cast to the concrete executor for the unlock, write and lock calls.
            var executor = (LensEepromReadWriteViewExecutor) _module.Executor<ILensEepromReadWriteViewExecutor>("EL-12-30-TC (ICC-4c)");

            executor.ExecuteMenuItem(0);
            WaitFor(() => executor.Model.IsRwFinished && executor.Model.EepromData.Count > 0);
            var rowsRead = executor.Model.EepromData.Count;
            executor.Model.EepromData = new ObservableCollection<EepromDataRow> {new EepromDataRow(8, new byte[] {1, 2, 3, 4, 5, 6, 7, 8})};
            // Writing is unlocked before the write and locked again after it.
            executor.UnlockEepromWriting();
            executor.WriteNewEepromValuesWithCrc(false);
            executor.LockEepromWriting();

            Assert.Equal(6, rowsRead);
            // The single row at index 8 must land in bytes 8 to 15 of channel 0's EEPROM.
            Assert.Equal(new byte[] {1, 2, 3, 4, 5, 6, 7, 8}, _module.Controller.GetDeviceEepromBytes(EChannel.Channel0, 8, 8));
        }

        [Fact]
        public void XprEepromIsDecodedWithAValidChecksum()
        {
            _module.WriteEeprom(XprEeprom());
            var executor = _module.Executor<IXprEepromReadWriteViewExecutor>("XPR-9");
            string notification = null;
            executor.ShowNotificationEvent += (text, type, time) => notification = text;

            executor.ReadEeprom(0, 8);
            WaitFor(() => executor.Model.IsRwFinished && executor.Model.EepromData.Count == 8);

            // No notification means the checksum was accepted.
            Assert.Null(notification);
            // Axes[1] is the second axis, decoded from the float at offset 32.
            Assert.Equal(2.5f, executor.Model.DecodedEeprom.ActuatorInterface.Axes[1].First().GetValue());
        }

        [Fact]
        public void LensEepromRowsAreExportedAndImportedBack()
        {
            var file = Path.GetTempFileName();
            _module.ChooseFile(file);
            var executor = _module.Executor<ILensEepromReadWriteViewExecutor>();
            var rows = new[] {new EepromDataRow(0, new byte[] {16, 0, 255}), new EepromDataRow(3, new byte[] {1, 2, 3})};
            executor.Model.EepromData = new ObservableCollection<EepromDataRow>(rows);
            try
            {
                executor.ExecuteMenuItem(EActionItemId.Export);
                executor.Model.EepromData = new ObservableCollection<EepromDataRow>();
                executor.ExecuteMenuItem(EActionItemId.Import);
                // The readable export overwrites the same file; its second line is the row at
                // index 3, index as four hex digits.
                executor.ExecuteMenuItem(EActionItemId.ExportReadable);
                Assert.Equal("0x0003: 01 02 03", File.ReadAllLines(file)[1]);
            }
            finally
            {
                File.Delete(file);
            }

            // Indexes and bytes are compared as one flattened sequence, so row order matters as
            // well.
            Assert.Equal(rows.SelectMany(row => row.Bytes.Prepend((byte) row.Index)), executor.Model.EepromData.SelectMany(row => row.Bytes.Prepend((byte) row.Index)));
        }

        [Fact]
        public void XprEepromRowsAreExportedAndImportedBack()
        {
            var file = Path.GetTempFileName();
            _module.ChooseFile(file);
            var executor = _module.Executor<IXprEepromReadWriteViewExecutor>("XPR-9");
            var row = new EepromDataRow(8, new byte[] {14, 0, 7});
            executor.Model.EepromData = new ObservableCollection<EepromDataRow> {row};
            try
            {
                // The XPR widget takes its menu ids from EGeneralEepromContextMenu, not
                // EActionItemId.
                executor.ExecuteMenuItem((int) EGeneralEepromContextMenu.Export);
                executor.Model.EepromData = new ObservableCollection<EepromDataRow>();
                executor.ExecuteMenuItem((int) EGeneralEepromContextMenu.Import);
                executor.ExecuteMenuItem((int) EGeneralEepromContextMenu.ExportReadableForm);
                // Readable form for XPR: index 8 as "0x0008" and bytes in upper-case hex, 14 as
                // 0E.
                Assert.Equal("0x0008: 0E 00 07", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal(row.Bytes, executor.Model.EepromData.Single(imported => imported.Index == 8).Bytes);
        }

        [Fact]
        public void XprWaveformTakesTheActuatorFromItsEepromAndRunsOnBothAxes()
        {
            _module.WriteEeprom(XprEeprom());
            var executor = _module.Executor<IXprInputSignalViewExecutor>("XPR-9");

            // Reads the actuator from the EEPROM first, so the model gets 2.5 per axis before the
            // waveform is built.
            executor.GetValuesFromDevice();
            executor.ChangeWaveform(0.45f, 50, GeneralXprActuatorsModule.Resources.Localization.InputSystem_WaveformType_SquareWaveform, true, true);
            executor.ToggleWaveform(true);

            Assert.Equal(2.5f, executor.Model.XprSamAxis0.Value);
            Assert.Equal(new[] {true, true}, _module.Controller.GetInputSignalVectorPatternRunning(new[] {EChannel.Channel0, EChannel.Channel1}));
            Assert.Equal(EInputSignalStageSystem.ArbitraryVector, _module.Controller.GetInputSignalStageSystem(EChannel.Channel1));
            Assert.Equal(400, _module.Controller.GetInputSignalVectorPatternValues(EChannel.Channel1).Count);
            // The pattern is uploaded as a current in milliamperes.
            Assert.Equal(EICC4cPwmUnitType.CurrentInMilliAmper, _module.Peek("InputSignalVectorPatternUnitType", EChannel.Channel0));
        }

        [Fact]
        public void XprWaveformOnASingleChannelLeavesTheOtherChannelAlone()
        {
            var executor = _module.Executor<IXprInputSignalViewExecutor>("XPR-9");
            // Single channel must be chosen before the waveform, so channel 1 is never given
            // values.
            executor.SetSingleChannel();

            executor.ChangeWaveform(0.45f, 50, GeneralXprActuatorsModule.Resources.Localization.InputSystem_WaveformType_SquareWaveform, true, true);
            executor.ToggleWaveform(true);

            Assert.Equal(new[] {true, false}, _module.Controller.GetInputSignalVectorPatternRunning(new[] {EChannel.Channel0, EChannel.Channel1}));
            Assert.Null(_module.Peek("InputSignalVectorPatternValues", EChannel.Channel1));
        }

        [Fact]
        public void ChannelStatusShowsTheOutputCurrentsInMilliamperes()
        {
            // The board reports amperes; 0.1 A must show as 100 mA.
            _module.Simulate("ChannelsIout", new[] {0.1f, 0.2f, 0f, 0f});
            var executor = _module.Executor<IChannelStatusViewExecutor>();

            executor.StartUpdatingModel();
            // Four currents in the model show that an update has arrived.
            WaitFor(() => executor.Model.Currents.Length == 4);
            executor.StopUpdatingModel();

            Assert.Equal(new[] {100f, 200f, 0f, 0f}, executor.Model.Currents);
        }

        [Fact]
        public void LoggerLogsTheSelectedRegistersIntoTheFile()
        {
            var file = Path.GetTempFileName();
            _module.Simulate("LoggerRegisterLog", new[] {1f, 2f}, (ushort) 0x10);
            var executor = _module.Executor<IBoardLoggerViewExecutor>();
            var culture = Thread.CurrentThread.CurrentCulture;
            // Invariant culture fixes the number format written to the file; the finally restores
            // the thread's culture for later tests.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                executor.StartLogger(new[] {new LoggerRegister("Temperature", 0x10)}, 1000f, 2, file);
                WaitFor(() => !executor.Model.IsLoggerRunning);
                // A header line, then one line per sample (2 requested); every line ends with a
                // space.
                Assert.Equal(new[] {"Temperature ", "1 ", "2 "}, File.ReadAllLines(file));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(file);
            }

            Assert.Equal(1000f, _module.Controller.GetLoggerSamplingRate());
        }
    }
}
