using System;
using System.Collections.Generic;
using System.IO;
using CylaTo.Module;
using EvmeVo.General;
using GeneralModuleCore.Services;
using OptoProductModuleApi.Dtos;
using Unity;

namespace BelnoVia.Tests.GenICamGardasoftSetup
{
    /// <summary>
    /// What the program gives a module's container: its context resolver and the polling pause
    /// service; and an application data folder of the tests' own.
    /// </summary>
    internal static class SetupTestSupport
    {
        /// <summary>
        /// The tests write the setup's application data to a folder of their own.
        /// </summary>
        static SetupTestSupport()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "BelnoViaTests-" + Guid.NewGuid()));
        }

        public static UnityContainer Load(IModuleRegistrar registrar, PollingPauseRecorder polling)
        {
            var container = new UnityContainer();
            var contextResolver = new ContextResolver();
            contextResolver.PostConstructor(container);
            container.RegisterInstance<IContextResolver>(contextResolver);
            container.RegisterInstance<IPollingPauseManager>(polling);
            registrar.Register(container, true);
            return container;
        }
    }

    internal class PollingPauseRecorder : IPollingPauseManager
    {
        public List<EntityId> Paused { get; } = new List<EntityId>();
        public void PausePolling(EntityId electronicId) => Paused.Add(electronicId);
        public void RestartPolling(EntityId electronicId) { }
        public bool IsPollingPaused(EntityId electronicId) => Paused.Contains(electronicId);
    }
}
