/*
 * Builds the application's dependency injection containers and seeds the device portfolio
 * configuration. Load must run first. RegisterUnity creates the root container in the static
 * IoCContainer and lets the platform registrar and PlatformCoreRegistrar register into it. It then
 * discovers module registrars in subfolders of the Modules directory, gives each one its own
 * container and stores that in the root under the module id; one PollingPauseManager is then
 * registered in the root and in every module container. Initialize afterwards resolves
 * IPortfolioConfigurationHolder from the root and hands it a fixed version 1 mapping of electronic
 * and product types to lists of system ids.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GeneralModuleCore.Services;
using EvmeVo.Dtos;
using EvmeVo.General;
using EvmeVo.Holders;
using EvmeVo.KnowledgeBase;
using OptoProductModuleApi;
using OptoProductModuleApi.Dtos;
using CylaTo.Module;
using log4net;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace EvmeVo.Services
{
    public class ApplicationCoreLoader
    {
        /// <summary>
        /// Root container shared through static access. It stays null until Load runs, and each
        /// call to Load replaces it with a new container.
        /// </summary>
        public static UnityContainer IoCContainer;

        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// isDevelopment is passed unchanged to every registrar: the platform's,
        /// PlatformCoreRegistrar and each module's.
        /// </summary>
        public void Load(IModuleRegistrar platformRegistrar, bool isDevelopment)
        {
            RegisterUnity(platformRegistrar, isDevelopment);
        }

        /// <summary>
        /// Depends on IoCContainer, so it only works after Load has run.
        /// </summary>
        public void Initialize()
        {
            UpdateDeviceConfiguration();
        }

        /// <summary>
        /// Replaces the holder's portfolio configuration with data fixed in code; nothing is read
        /// from files or settings here.
        /// </summary>
        private void UpdateDeviceConfiguration()
        {
            var portfolioConfigurationHolder = IoCContainer.Resolve<IPortfolioConfigurationHolder>();

            // Passed along with both maps so the holder receives the version together with the
            // data.
            var version = 1;

            // Maps each electronic type name to a PortfolioConfigurationSystemsDto. Every
            // electronic entry fills only the first list and leaves the second empty. Keys go in
            // through Dictionary.Add, so two keys that compare equal would make construction throw
            // ArgumentException. The ElE4Driver entry takes its single id from
            // OptoProductModuleApiConstants, cast to long, instead of a literal.
            var mergePortfolioOfElectronics = new Dictionary<ElectronicType, PortfolioConfigurationSystemsDto>
            {
                {
                    new ElectronicType("MR-E-2", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        2L,
                        3L,
                        5L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {
                    new ElectronicType("XPR-Driver", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        2L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {
                    new ElectronicType("Gardasoft-Driver", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        2L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {
                    new ElectronicType("GenICamCamera", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        2L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {
                    new ElectronicType("GenICamGardasoftSetup", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {
                    new ElectronicType("FoVSetup", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {
                    new ElectronicType("FaceDetectionSetup", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {
                    new ElectronicType("ICC-4C", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1001L,
                        1002L,
                        1003L,
                        1007L,
                        1005L,
                        1006L,
                        1004L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {
                    new ElectronicType("ECC-1C", null),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1001L,
                        1002L,
                        1005L,
                        1006L,
                        1004L
                    }.ToImmutableList(),
                        new long[] { }.ToImmutableList())
                },
                {new ElectronicType("ElE4Driver",null), new PortfolioConfigurationSystemsDto(new[]{(long)OptoProductModuleApiConstants.ElE4Systems.FocalPower}.ToImmutableList(), new long[]{}.ToImmutableList())}
            };

            // Products map the same way, keyed by product name. MR-15-30 and MR-10-30 fill only
            // the second list, and every other product fills only the first. Ids keep the order
            // written, for example 1, 6, 5 for the ICC-4c lens entries. One key comes from the
            // Icc4CPwm constant instead of a literal.
            var mergePortfolioOfProducts = new Dictionary<ProductType, PortfolioConfigurationSystemsDto>
            {
                {
                    new ProductType("MR-15-30"),
                    new PortfolioConfigurationSystemsDto(new long[] { }.ToImmutableList(), new[]
                    {
                        6L,
                        7L,
                        9L,
                        10L,
                        12L,
                        14L
                    }.ToImmutableList())
                },
                {
                    new ProductType("MR-10-30"),
                    new PortfolioConfigurationSystemsDto(new long[] { }.ToImmutableList(), new[]
                    {
                        6L,
                        7L,
                        9L,
                        10L,
                        12L,
                        14L
                    }.ToImmutableList())
                },
                {
                    new ProductType("XPR-Actuator (XPR-Driver)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        3L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("XPR-20 (XPR-Driver)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        3L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("XPR-25 (XPR-Driver)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        3L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("XPR-33 (XPR-Driver)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        3L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("XPR-9-2P (XPR-Driver)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        3L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-10-30 (Gardasoft)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        4L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-10-30-C (Gardasoft)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        4L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-10-30-TC (Gardasoft)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        4L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-16-40-TC (Gardasoft)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        4L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-16-40-OF (Gardasoft)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        4L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("Unknown lens (Gardasoft)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        4L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-10-30-C (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        6L,
                        5L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-10-30-TC (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        6L,
                        5L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-12-30-TC (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        6L,
                        5L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("EL-16-40-TC (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        6L,
                        5L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType(OptoProductModuleApiConstants.Products.Icc4CPwm.El1640Gtc),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        6L,
                        5L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("Unknown device (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        1L,
                        2L,
                        8L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("XPR-20 (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        9L,
                        10L,
                        6L,
                        4L,
                        8L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("XPR-25 (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        9L,
                        10L,
                        6L,
                        4L,
                        8L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("XPR-33 (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        9L,
                        10L,
                        6L,
                        4L,
                        8L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                },
                {
                    new ProductType("XPR-9-2P (ICC-4c)"),
                    new PortfolioConfigurationSystemsDto(new[]
                    {
                        3L,
                        6L,
                        4L,
                        8L
                    }.ToImmutableList(), new long[] { }.ToImmutableList())
                }
            };

            // Version, electronics map and products map are combined into one DTO and passed to
            // the holder in a single UpdateConfiguration call.
            var portfolioConfiguration = new PortfolioConfigurationDto(version, mergePortfolioOfElectronics, mergePortfolioOfProducts);
            portfolioConfigurationHolder.UpdateConfiguration(portfolioConfiguration);
        }

        /// <summary>
        /// Order matters. Platform registrations come first, then core ones, then modules, and the
        /// shared singleton last, because RegisterSingletonAcrossModules resolves each module
        /// context that RegisterModulesUnity has just put in the root.
        /// </summary>
        private void RegisterUnity(IModuleRegistrar platformRegistrar, bool isDevelopment)
        {
            IoCContainer = new UnityContainer();
            platformRegistrar.Register(IoCContainer, isDevelopment);
            new PlatformCoreRegistrar().Register(IoCContainer, isDevelopment);
            var registrars = LoadModules();
            RegisterModulesUnity(registrars, isDevelopment);
            // Only one PollingPauseManager is created here, so the root and all module containers
            // hand out the same object.
            RegisterSingletonAcrossModules<IPollingPauseManager>(registrars, new PollingPauseManager());
        }

        /// <summary>
        /// Registers the instance unnamed in the root, then looks up each module's context by
        /// registrar.Id and registers the same instance in that module's container. The lookup only
        /// succeeds when the name used for the context in RegisterModulesUnity equals registrar.Id.
        /// </summary>
        private void RegisterSingletonAcrossModules<TType>(IList<IModuleRegistrar> registrars, TType instance)
        {
            IoCContainer
                .RegisterInstance(instance);

            foreach (var registrar in registrars)
            {
                IoCContainer.Resolve<ModuleContextDto>(registrar.Id)
                    .Context
                    .RegisterInstance(instance);
            }
        }

        private void RegisterModulesUnity(IList<IModuleRegistrar> registrars, bool isDevelopment)
        {
            foreach (var registrar in registrars)
            {
                // Each module gets a new standalone UnityContainer, not a child of the root. It
                // sees nothing from the root unless it is registered into it explicitly, as
                // RegisterPlatformsServices and RegisterSingletonAcrossModules do.
                var moduleContext = new ModuleContextDto(new UnityContainer(), new ElectronicType(registrar.Id, null));

                // Stored in the root as a named registration keyed by moduleContext.Id.Type, which
                // is how RegisterSingletonAcrossModules finds it again.
                IoCContainer
                    .RegisterInstance(moduleContext.Id.Type, moduleContext);

                // The module registers its own services first; the platform services are added to
                // its container afterwards.
                registrar.Register(moduleContext.Context, isDevelopment);
                RegisterPlatformsServices(moduleContext);
            }
        }

        /// <summary>
        /// Makes the module's own context resolvable inside its container. It registers
        /// ContextResolver as IContextResolver with one instance per container, and after
        /// construction Unity calls its PostConstructor method with the module container as the
        /// argument.
        /// </summary>
        private static void RegisterPlatformsServices(ModuleContextDto moduleContext)
        {
            moduleContext.Context.
                RegisterInstance(moduleContext);

            moduleContext.Context.RegisterType<IContextResolver, ContextResolver>(new ContainerControlledLifetimeManager(), new InjectionMethod("PostConstructor", moduleContext.Context));
        }

        private IList<IModuleRegistrar> LoadModules()
        {
            // The path is relative, so it resolves against the process's current working
            // directory. Directory.GetDirectories throws DirectoryNotFoundException if the folder
            // is missing, and it returns only direct subfolders.
            var directories = Directory.GetDirectories(".\\Modules\\");
            return LoadModules(directories);
        }

        private List<IModuleRegistrar> LoadModules(string[] directories)
        {
            var moduleRegistrars = new ConcurrentBag<IModuleRegistrar>();
            // Module folders are composed in parallel, and results go into a ConcurrentBag. The
            // order of the returned registrars, and so the module registration order, is therefore
            // not fixed from run to run.
            Parallel.ForEach(directories, (moduleDirectory) =>
            {
                var registrarProvider = ComposeRegistrar(moduleDirectory)?.ToList();

                // A null result from a composition failure and a folder with no exported registrar
                // are both skipped with a warning.
                if (registrarProvider == null || !registrarProvider.Any())
                {
                    Logger.Warn("Module not recognized");
                    return;
                }

                // Single throws if a folder exports more than one registrar; inside
                // Parallel.ForEach that surfaces from LoadModules as an AggregateException.
                var provider = registrarProvider.Single();
                Logger.Info($"Module name: {provider.Metadata.Id}, Version: {provider.Metadata.Version}");

                // Locking on LoadedModules makes recording the id and adding the registrar one
                // step across worker threads.
                lock (EvmeVoConstants.LoadedModules)
                {
                    EvmeVoConstants.LoadedModules.Add(provider.Metadata.Id);
                    // Reading Value creates the registrar instance from its lazy export.
                    moduleRegistrars.Add(provider.Value);
                }
            });
            return moduleRegistrars.ToList();
        }

        private IEnumerable<Lazy<IModuleRegistrar, IModuleRegistrarMetadata>> ComposeRegistrar(string moduleDirectory)
        {
            // MEF scans the assemblies in this one folder for exports; every folder gets its own
            // catalog and composition container.
            var configuration = new AggregateCatalog { Catalogs = { new DirectoryCatalog(moduleDirectory) } };
            var container = new CompositionContainer(configuration);
            try
            {
                // Only the export query is inside the try. Failures here, such as type load
                // errors, are logged and turned into null, which the caller treats as an
                // unrecognised module.
                return container.GetExports<IModuleRegistrar, IModuleRegistrarMetadata>();
            }
            catch (Exception ex)
            {
                HandleInitializationException(ex);
                return null;
            }
        }
        /// <summary>
        /// Logs the error. For a ReflectionTypeLoadException it also logs each loader exception,
        /// since those carry the individual type load failures.
        /// </summary>
        private void HandleInitializationException(Exception exception)
        {
            Logger.Error("Error occured while loading modules.", exception);

            if (exception is System.Reflection.ReflectionTypeLoadException)
            {
                var typeLoadException = exception as System.Reflection.ReflectionTypeLoadException;
                var loaderExceptions = typeLoadException.LoaderExceptions;
                foreach (var eLoader in loaderExceptions)
                    Logger.Error("Loader exception error.", eLoader);
            }
        }
    }
}
