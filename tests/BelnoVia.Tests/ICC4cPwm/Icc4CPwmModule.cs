using System.Collections.Generic;
using System.Linq;
using CylaTo.Module;
using EvmeVo.General;
using GeneralModuleCore.Services;
using GeneralModuleUi.Services;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Module;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;

namespace BelnoVia.Tests.ICC4cPwm
{
    /// <summary>
    /// The module as the program loads it: its registrar fills a module container in development
    /// mode, and a board is connected through the module's resolver.
    /// </summary>
    public class Icc4CPwmModule
    {
        private static int _boards;

        public Icc4CPwmModule()
        {
            var contextResolver = new ContextResolver();
            contextResolver.PostConstructor(Container);
            Container.RegisterInstance<IContextResolver>(contextResolver);
            Container.RegisterInstance<IPollingPauseManager>(PollingPauses);
            new Icc4CPwmRegistrar().Register(Container, true);
            SerialNumber = "ICC4C" + System.Threading.Interlocked.Increment(ref _boards);
            Controller = (IIcc4CPwmDeviceController) Container.Resolve<IDeviceControllerResolver>().Resolve(
                new ElectronicProperties(new ElectronicType("ICC-4C"), SerialNumber), ElectronicId, EConnectionType.ComPort);
        }

        public UnityContainer Container { get; } = new UnityContainer();

        public PollingPauseRecorder PollingPauses { get; } = new PollingPauseRecorder();

        public EntityId ElectronicId { get; } = new EntityId(7, "ICC-4C");

        public string SerialNumber { get; }

        public IIcc4CPwmDeviceController Controller { get; }

        public IIcc4CPwmDeviceControllerHolder Holder => Container.Resolve<IIcc4CPwmDeviceControllerHolder>();

        public void Simulate(string register, object value, object at = null) => Icc4CPwmDeviceController.Simulate(SerialNumber, register, value, at);

        public object Peek(string register, object at = null) => Icc4CPwmDeviceController.Peek(SerialNumber, register, at);

        /// <summary>
        /// The user picks this file in every file dialog of the module.
        /// </summary>
        public void ChooseFile(string path) => Container.RegisterInstance<IFileHandlerManager>(new ChosenFile(path));

        public void WriteEeprom(byte[] bytes)
        {
            Controller.UnlockDeviceEepromWriting(EChannel.Channel0);
            Controller.SetDeviceEepromBytes(EChannel.Channel0, 0, bytes);
            Controller.LockDeviceEepromWriting(EChannel.Channel0);
        }

        /// <summary>
        /// A view executor resolved from the module container, as the widget's view model gets it,
        /// for a widget of a product of the given type fitted on this board.
        /// </summary>
        public T Executor<T>(string productType = "EL-16-40-TC (ICC-4c)") where T : IWidgetViewExecutor
        {
            var product = new ProductProperties(new ProductType(productType), "P1");
            if (!Controller.ProductTypesList.Contains(product)) Simulate("ProductTypesList", Controller.ProductTypesList.Concat(new[] {product}).ToArray());
            var executor = Container.Resolve<T>();
            executor.WidgetId = new WidgetId(new EntityId(1, "widget"), ElectronicId, new EntityId(2, "product"), product);
            return executor;
        }

        /// <summary>
        /// The program's polling of the electronics, which long device operations pause.
        /// </summary>
        public class PollingPauseRecorder : IPollingPauseManager
        {
            public List<string> Calls { get; } = new List<string>();

            public void PausePolling(EntityId electronicId) => Calls.Add("Pause");

            public void RestartPolling(EntityId electronicId) => Calls.Add("Restart");

            public bool IsPollingPaused(EntityId electronicId) => Calls.LastOrDefault() == "Pause";
        }

        internal class ChosenFile : IFileHandlerManager
        {
            private readonly string _path;

            public ChosenFile(string path) => _path = path;

            public string GetFilePathWithOpenFileDialog(string extension, string filter) => _path;

            public string GetFilePathWithSaveFileDialog(string fileName, string extension, string filter) => _path;

            public string GetFolderPath() => System.IO.Path.GetDirectoryName(_path);
        }
    }
}
