/*
 * Builds the SystemInfo record of this machine from the runtime environment: operating system
 * string and bitness, processor count, the CLR version and the program's own assembly version,
 * with total physical memory read through the Visual Basic ComputerInfo class.
 */
using System;
using Microsoft.VisualBasic.Devices;

namespace SystemRequirementsTester.SystemInfo
{
    /// <summary>
    /// Gathers the system information of this machine.
    /// </summary>
    internal static class SystemInfoGatherer
    {
        public static SystemRequirementsService.SystemInfo GetInfo()
        {
            // A new object on each call, so the values are those at the moment of the call.
            return new SystemRequirementsService.SystemInfo
                   {
                       OperatingSystem = Environment.OSVersion.VersionString,
                       Is64BitOperatingSystem = Environment.Is64BitOperatingSystem,
                       ProcessorCount = Environment.ProcessorCount,
                       TotalPhysicalMemory = new ComputerInfo().TotalPhysicalMemory,
                       ClrVersion = Environment.Version.ToString(),
                       ApplicationVersion = ApplicationSettings.ApplicationVersion
                   };
        }
    }
}
