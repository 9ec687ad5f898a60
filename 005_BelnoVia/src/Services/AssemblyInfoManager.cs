/*
 * Reports version, build-time and file-metadata details for an assembly. The version comes from
 * the deployment when one exists, and otherwise from the executing assembly. The build date is
 * read from the timestamp in the file's PE header and converted to a time zone. The metadata
 * getters read the file's version resource, and every optional Assembly parameter defaults to the
 * executing assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Assembly = System.Reflection.Assembly;

namespace BelnoVia.Services
{
    public class AssemblyInfoManager : IAssemblyInfoManager
    {
        public Version GetProjectsAssemblyVersion()
        {
            // CurrentDeployment throws when the application was not deployed with ClickOnce, which
            // sends control to the assembly-version fallback.
            try
            {
                //Get the clickonce version
                return System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion;
            }
            catch
            {
                //Get the assembly version
                return Assembly.GetExecutingAssembly().GetName().Version;
            } 
        }

        public string GetFormatedVersion()
        {
            var version = GetProjectsAssemblyVersion();

            return string.Format("{0}.{1}.{2} ({3}-{4:D2}-{5})", version.Major, version.Minor, version.Build, "138247", 0, "A");
        }

        public DateTime GetLinkerTime(Assembly assembly, TimeZoneInfo target = null)
        {
            GetAssemblyBytes(assembly, out var cPeHeaderOffset, out var cLinkerTimestampOffset, out var buffer);

            var linkTimeUtc = GetLinkerTime(cPeHeaderOffset, cLinkerTimestampOffset, buffer);

            return GetLocalTime(target, linkTimeUtc);
        }

        private static DateTime GetLocalTime(TimeZoneInfo target, DateTime linkTimeUtc)
        {
            // A null target means the machine's local time zone.
            var tz = target ?? TimeZoneInfo.Local;

            return TimeZoneInfo.ConvertTimeFromUtc(linkTimeUtc, tz);
        }

        /// <summary>
        /// The PE format stores the header's file offset as a 32-bit value at byte 60, and the
        /// linker timestamp sits 8 bytes past the header start, counting seconds in UTC since the
        /// Unix epoch. With the header at 128, the timestamp is read from bytes 136 to 139. A
        /// header offset beyond the 2048-byte buffer makes BitConverter throw.
        /// </summary>
        private static DateTime GetLinkerTime(int cPeHeaderOffset, int cLinkerTimestampOffset, byte[] buffer)
        {
            var offset = BitConverter.ToInt32(buffer, cPeHeaderOffset);

            var secondsSince1970 = BitConverter.ToInt32(buffer, offset + cLinkerTimestampOffset);

            var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            return dt.AddSeconds(secondsSince1970);
        }
        private static void GetAssemblyBytes(Assembly assembly, out int cPeHeaderOffset, out int cLinkerTimestampOffset,
            out byte[] buffer)
        {
            var filePath = assembly.Location;

            cPeHeaderOffset = 60;
            cLinkerTimestampOffset = 8;
            // Only the first 2048 bytes are read, and they must contain the PE header for
            // GetLinkerTime to work.
            buffer = new byte[2048];

            using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                file.Read(buffer, 0, 2048);
            }
        }


        public string GetAssemblyDate(Assembly assembly = null)
        {
            assembly = IsAssemblyNull(assembly);
            var date = GetLinkerTime(assembly);
            // Day and month are not zero-padded, so single-digit values print as one digit.
            return $"{date.Day}.{date.Month}.{date.Year}";
        }

        /// <summary>
        /// This getter and the four below it read one field of the version resource of the file at
        /// the assembly's Location.
        /// </summary>
        public string GetProductName(Assembly assembly = null)
        {
            assembly = IsAssemblyNull(assembly);
            return FileVersionInfo.GetVersionInfo(assembly.Location).ProductName;
        }

        public string GetTrademark(Assembly assembly = null)
        {
            assembly = IsAssemblyNull(assembly);
            return FileVersionInfo.GetVersionInfo(assembly.Location).LegalTrademarks;
        }

        public string GetCompanyName(Assembly assembly = null)
        {
            assembly = IsAssemblyNull(assembly);
            return FileVersionInfo.GetVersionInfo(assembly.Location).CompanyName;
        }

        public string GetCopyright(Assembly assembly = null)
        {
            assembly = IsAssemblyNull(assembly);
            return FileVersionInfo.GetVersionInfo(assembly.Location).LegalCopyright;
        }

        public string GetDescription(Assembly assembly = null)
        {
            assembly = IsAssemblyNull(assembly);
            return FileVersionInfo.GetVersionInfo(assembly.Location).FileDescription;
        }

        private static Assembly IsAssemblyNull(Assembly assembly)
        {
            return assembly ?? Assembly.GetExecutingAssembly();
        }
    }
}
