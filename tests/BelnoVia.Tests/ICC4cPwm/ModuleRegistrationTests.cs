using System;
using System.Linq;
using System.Reflection;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Device.Properties;
using ICC_4c_Pwm.Module;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Errors;
using ICC4cPwmSdk.Utils;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.ICC4cPwm
{
    /// <summary>
    /// Checks how the ICC-4C module wires its container: executors, the simulated board's
    /// controller, and error translations.
    /// </summary>
    public class ModuleRegistrationTests
    {
        [Fact]
        public void EveryViewExecutorResolvesFromItsInterfaceWithItsModelBuilt()
        {
            var module = new Icc4CPwmModule();
            // The widgets' views and systems need WPF, which Mono lacks, so only the loadable
            // types are looked at.
            Type[] types;
            try
            {
                types = typeof(Icc4CPwmRegistrar).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                // Types holds null for each type that failed to load; those are dropped so the
                // rest can still be checked.
                types = exception.Types.Where(type => type != null).ToArray();
            }

            var executors = types.Where(type => !type.IsAbstract && type.Name.EndsWith("ViewExecutor")).ToList();

            // The count guards the suffix match: an executor that is renamed or no longer loads
            // changes it.
            Assert.Equal(22, executors.Count);
            foreach (var type in executors)
            {
                // Each executor must be registered under the interface named "I" plus its own
                // class name.
                var executor = (IWidgetViewExecutor) module.Container.Resolve(type.GetInterface("I" + type.Name));
                Assert.IsType(type, executor);
                Assert.NotNull(executor.MvvmModel);
            }
        }

        [Fact]
        public void ResolvingABoardConnectsItsSimulatedControllerThroughTheInterceptorAndHoldsIt()
        {
            var module = new Icc4CPwmModule();

            // The port is null; the simulated controller connects without one.
            module.Controller.Connect((OptoProductModuleApi.Device.IDevicePort) null);
            module.Controller.SetFrontEndVoltage(12f);

            Assert.True(module.Controller.IsConnected());
            Assert.Equal(12f, module.Peek("FrontEndVoltage"));
            Assert.Same(module.Controller, module.Holder.GetController(module.ElectronicId));
            Assert.Equal(module.SerialNumber, module.Controller.GetElectronicSerialNumber());
            // Unregistering through the resolver must also drop the holder's entry for this board.
            module.Container.Resolve<OptoProductModuleApi.Device.IDeviceControllerResolver>().Unregister(module.ElectronicId);
            Assert.Null(module.Holder.GetController(module.ElectronicId));
        }

        [Fact]
        public void EveryErrorTheBoardReportsIsTranslated()
        {
            var module = new Icc4CPwmModule();
            var errors = module.Container.ResolveAll<IDeviceError>().ToList();
            var codes = typeof(AbstractIcc4CPwmError).Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(typeof(AbstractIcc4CPwmError)))
                .Select(type => ((AbstractIcc4CPwmError) Activator.CreateInstance(type)).Code).ToArray();
            module.Simulate("ErrorCodes", codes);

            var messages = module.Controller.GetDeviceErrorsAndWarnings()
                .Select(state => errors.Single(error => error.Code == state.Code).ErrorMessage).ToList();

            // Distinct: no two of the reported errors share the same message.
            Assert.Equal(33, messages.Distinct().Count());
            Assert.All(messages, message => Assert.False(string.IsNullOrEmpty(message)));
            Assert.Contains(Localization.DeviceError_McuOverloadDeviceError, messages);
            Assert.Equal(Localization.ChannelsOccupied, module.Container.ResolveAll<IPropertyWithKey>().OfType<OccupiedChannelsPropertyKey>().Single().Key);
            Assert.True(Icc4CPwmModuleSdkConstants.IsDevelopment);
        }
    }
}
