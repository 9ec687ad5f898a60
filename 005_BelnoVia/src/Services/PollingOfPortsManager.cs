/*
 * Polls the connected electronics every two seconds on a background task and raises ErrorDetected
 * when a device disconnects, reports errors, or clears errors it reported before. Ports enter and
 * leave the polled list through the connection manager's PortAdded and PortRemoved events. The
 * list is guarded by _lock, which both the loop and those handlers use. Events are raised with
 * BeginInvoke, so subscribers run apart from the loop. Devices whose polling is paused are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeVo;
using EvmeVo.Dtos;
using EvmeVo.Services;
using GeneralModuleCore.Services;
using OptoProductModuleApi.Dtos;
using BelnoVia.Mvvm.ViewExecutors;
using OptoProductModuleApi.Device;
using Unity;

namespace BelnoVia.Services
{
    /// <inheritdoc/>
    public class PollingOfPortsManager : IPollingOfPortsManager, IInitializationManager
    {
        private IPlatformContextResolver _contextResolver;
        private IConnectionManager _connectionManager;

        [Dependency]
        public IProductViewExecutor ProductViewExecutor { private get; set; }

        private readonly object _lock = new object();

        /// <summary>
        /// Only read or changed while _lock is held.
        /// </summary>
        private IList<ElectronicItemState> _electronics = new List<ElectronicItemState>();

        /// <summary>
        /// Holds the last error list seen for each device. It is used only inside the poll loop
        /// under the lock.
        /// </summary>
        private Dictionary<ElectronicItemState, List<IDeviceErrorState>> _previousDeviceErrors =
            new Dictionary<ElectronicItemState, List<IDeviceErrorState>>();

        public event Action<ElectronicItemState, EDeviceErrorType> ErrorDetected;

        [Dependency]
        public IConnectionManager ConnectionManager { set => _connectionManager = value; }
        [Dependency]
        public IPlatformContextResolver ContextResolver1 { set => _contextResolver = value; }

        /// <summary>
        /// An electronic whose polling is paused (a long device operation owns its port) is
        /// skipped.
        /// </summary>
        [Dependency]
        public IPollingPauseManager PollingPauseManager { private get; set; }

        /// <summary>
        /// The connection manager is initialized and subscribed to first. The polling task is
        /// started last and runs for the rest of the process.
        /// </summary>
        public void Initialize()
        {
            _connectionManager.Initialize();
            _connectionManager.PortAdded += AddPolling;
            _connectionManager.PortRemoved += RemovePolling;
            new System.Threading.Tasks.Task(PollPorts).Start();
        }

        private void RemovePolling(ElectronicItemState device)
        {
            lock (_lock)
            {
                // Contains is checked first because the loop may already have dropped a
                // disconnected device.
                if (_electronics.Contains(device))
                {
                    _electronics.Remove(device);
                }
            }
        }

        private void AddPolling(ElectronicItemState device)
        {
            lock (_lock)
            {
                _electronics.Add(device);
            }
        }

        private void PollPorts()
        {
            while (true)
            {
                lock (_lock)
                {
                    // The lock is held for the whole pass, so AddPolling and RemovePolling wait
                    // until the pass ends. The lock is reentrant, so RemovePolling can be called
                    // from inside this loop.
                    foreach (var device in _electronics.Where(device => !PollingPauseManager.IsPollingPaused(device.Id)))
                    {
                        var controller = _contextResolver
                            .Resolve<IDeviceControllerResolver>(device.Properties.Type)
                            .Get(device.Id);

                        // A disconnected device is dropped from polling and reported as
                        // PortNotResponding. The break is needed because removing from the list
                        // invalidates this enumeration. The remaining devices wait for the next
                        // cycle.
                        if (!controller.IsConnected())
                        {
                            RemovePolling(device);
                            ErrorDetected?.BeginInvoke(device, EDeviceErrorType.PortNotResponding, null, null);
                            break;
                        }

                        if (controller.IsProductRefreshAllowed())
                        {
                            ProductViewExecutor.PeriodicProductRefresh(device);
                        }

                        var errorList = controller.GetDeviceErrorsAndWarnings().ToList();
                        // A non-empty list reports its highest error type. An empty list after a
                        // non-empty previous one reports NoError once. The next pass then sees an
                        // empty previous list and stays silent.
                        if (errorList.Any())
                        {
                            ErrorDetected?.BeginInvoke(device, CheckDeviceErrors(errorList), null, null);
                        } 
                        else if (_previousDeviceErrors.ContainsKey(device) && _previousDeviceErrors[device].Count > 0)
                        {
                            ErrorDetected?.BeginInvoke(device, EDeviceErrorType.NoError, null, null);
                        }
                        
                        StorePreviousErrors(device, errorList);
                    }
                }

                // The wait runs outside the lock, so port handlers can change the list between
                // passes.
                System.Threading.Tasks.Task.Delay(2000).Wait();
            }
        }

        private void StorePreviousErrors(ElectronicItemState port, List<IDeviceErrorState> errorList)
        {
            if (_previousDeviceErrors.ContainsKey(port))
            {
                _previousDeviceErrors[port] = errorList;
            }
            else
            {
                _previousDeviceErrors.Add(port, errorList);
            }
        }

        private EDeviceErrorType CheckDeviceErrors(List<IDeviceErrorState> errorList)
        {
            // Max compares the enum's underlying values, so the error type with the highest value
            // wins. The caller guarantees the list is not empty.
            return errorList.Select(error => error.ErrorType).Max();
        }
    }
}
