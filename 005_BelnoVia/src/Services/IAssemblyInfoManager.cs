/*
 * Contract for reading version, build time and descriptive metadata from assemblies.
 */
using System;
using System.Reflection;

namespace BelnoVia.Services
{
    public interface IAssemblyInfoManager
    {
        Version GetProjectsAssemblyVersion();

        string GetFormatedVersion();

        /// <summary>
        /// The target time zone is optional and defaults to null when a caller leaves it out.
        /// </summary>
        DateTime GetLinkerTime(Assembly assembly, TimeZoneInfo target = null);

        /// <summary>
        /// Each assembly parameter defaults to null, so callers can omit it and leave the choice of
        /// assembly to the implementation.
        /// </summary>
        string GetAssemblyDate(Assembly assembly = null);

        string GetTrademark(Assembly assembly = null);

        string GetCompanyName(Assembly assembly = null);

        string GetCopyright(Assembly assembly = null);

        string GetProductName(Assembly assembly = null);

        string GetDescription(Assembly assembly = null);
    }
}
