/*
 * Supplies an assembly version as a System.Version.
 */
using System;

namespace GeneralModuleUi.Services {
    public interface IAssemblyVersionManager {
        Version GetAssemblyVersion();
    }
}
