/*
 * Gives the base registrar the module id "GeneralUi" and the executing assembly; its container
 * hook registers nothing of its own.
 */
using System.Reflection;
using CylaTo.Module;
using Unity;

namespace GeneralModuleUi.Module
{
    public class GeneralUiRegistrar : AbstracModuleRegistrar
    {
        protected override Assembly AssemblyRegistrar => Assembly.GetExecutingAssembly();
        protected override void RegisterModule(UnityContainer container, bool isDevelopment)
        {

        }

        public override string Id => "GeneralUi";
    }
}
