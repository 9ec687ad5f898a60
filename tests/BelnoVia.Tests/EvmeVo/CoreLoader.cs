using System.IO;
using CylaTo.Module;
using EvmeVo.Services;
using Unity;
using Xunit;

namespace BelnoVia.Tests.EvmeVo
{
    /// <summary>
    /// Loads the core as the program does, with a platform registrar that adds nothing and no
    /// module in the Modules folder. The loader keeps its container in a static field, so the
    /// tests that load it run one at a time.
    /// </summary>
    public static class CoreLoader
    {
        private class EmptyPlatformRegistrar : IModuleRegistrar
        {
            public void Register(UnityContainer container, bool isDevelopment)
            {
            }

            public string Id => "Platform";
        }

        public static UnityContainer Load(bool isDevelopment)
        {
            Directory.CreateDirectory("Modules");
            var loader = new ApplicationCoreLoader();
            loader.Load(new EmptyPlatformRegistrar(), isDevelopment);
            loader.Initialize();
            return ApplicationCoreLoader.IoCContainer;
        }
    }

    [CollectionDefinition("Core loader", DisableParallelization = true)]
    public class CoreLoaderCollection
    {
    }
}
