/*
 * Returns the ClickOnce deployment version when the application runs as a network-deployed
 * install; otherwise CurrentDeployment throws, and this assembly's version is returned.
 */
using System;
using System.Deployment.Application;
using System.Reflection;

namespace GeneralModuleUi.Services
{
    public class AssemblyVersionManager : IAssemblyVersionManager
    {
        public Version GetAssemblyVersion()
        {
            try
            {
                return ApplicationDeployment.CurrentDeployment.CurrentVersion;
            }
            catch(Exception)
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }
    }
}
