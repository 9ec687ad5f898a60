using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CylaTo.Module;
using GeneralModuleCore.Services;
using OptoProductModuleApi.Dtos;
using Unity;
using Unity.Resolution;

namespace BelnoVia.Tests.GenICamGardasoftSetup
{
    /// <summary>
    /// What the program gives a module's container and the tests need in its place: WPF type
    /// metadata, the context resolver (006's ContextResolver is not in the build), the polling
    /// pause service and an application data folder of their own.
    /// </summary>
    internal static class SetupTestSupport
    {
        /// <summary>
        /// The models hold WPF image fields, which Mono cannot lay out without WPF's assemblies.
        /// Only the reference assemblies exist here and Mono refuses those, so their metadata is
        /// loaded with that mark renamed: types resolve, while any WPF code still does not run.
        /// </summary>
        static SetupTestSupport()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SetupTestSupport).Assembly.CodeBase).LocalPath), "WpfMetadata", new AssemblyName(args.Name).Name + ".dll");
                if (!File.Exists(path)) return null;
                var bytes = File.ReadAllBytes(path);
                var mark = Encoding.ASCII.GetBytes("ReferenceAssemblyAttribute");
                for (var i = 0; i + mark.Length <= bytes.Length; i++)
                {
                    var j = 0;
                    while (j < mark.Length && bytes[i + j] == mark[j]) j++;
                    if (j == mark.Length) bytes[i] = (byte)'X';
                }
                return Assembly.Load(bytes);
            };
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "BelnoViaTests-" + Guid.NewGuid()));
        }

        public static UnityContainer Load(IModuleRegistrar registrar, PollingPauseRecorder polling)
        {
            var container = new UnityContainer();
            container.RegisterInstance<IContextResolver>(new ContextResolver(container));
            container.RegisterInstance<IPollingPauseManager>(polling);
            registrar.Register(container, true);
            return container;
        }
    }

    internal class ContextResolver : IContextResolver
    {
        private readonly IUnityContainer _container;
        public ContextResolver(IUnityContainer container) => _container = container;
        public T Resolve<T>(params ResolverOverride[] parameters) => _container.Resolve<T>(parameters);
        public T Resolve<T>() => _container.Resolve<T>();
        public IList<T> ResolveAll<T>() => _container.ResolveAll<T>().ToList();
        public T Resolve<T>(string id) => _container.Resolve<T>(id);
    }

    internal class PollingPauseRecorder : IPollingPauseManager
    {
        public List<EntityId> Paused { get; } = new List<EntityId>();
        public void PausePolling(EntityId electronicId) => Paused.Add(electronicId);
        public void RestartPolling(EntityId electronicId) { }
    }
}
