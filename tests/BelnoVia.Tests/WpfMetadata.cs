using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

// Mono loads the program's classes, some of which fail to load, more reliably one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace BelnoVia.Tests
{
    /// <summary>
    /// Mono has no WPF, and the program's types name WPF types (views, images, colours), so Mono
    /// cannot load them, nor can MEF read a module holding them. Only WPF's reference assemblies
    /// are on this machine, and Mono refuses to load a reference assembly; so, before any test,
    /// their metadata is loaded with that mark renamed. The types then resolve, while WPF code
    /// still does not run: a reference assembly's methods have no body.
    /// </summary>
    internal static class WpfMetadata
    {
        private static readonly Dictionary<string, Assembly> Loaded = new Dictionary<string, Assembly>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Resolve()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var name = new AssemblyName(args.Name).Name;
                var path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(WpfMetadata).Assembly.CodeBase).LocalPath),
                    "WpfMetadata", name + ".dll");
                if (!File.Exists(path))
                    return null;
                // Tests run in parallel: each assembly is loaded once, whichever thread asks first.
                lock (Loaded)
                {
                    if (!Loaded.TryGetValue(name, out var assembly))
                    {
                        var bytes = File.ReadAllBytes(path);
                        var mark = Encoding.ASCII.GetBytes("ReferenceAssemblyAttribute");
                        for (var i = 0; i + mark.Length <= bytes.Length; i++)
                        {
                            var j = 0;
                            while (j < mark.Length && bytes[i + j] == mark[j]) j++;
                            if (j == mark.Length) bytes[i] = (byte) 'X';
                        }

                        assembly = Assembly.Load(bytes);
                        Loaded[name] = assembly;
                    }

                    return assembly;
                }
            };
        }
    }
}
