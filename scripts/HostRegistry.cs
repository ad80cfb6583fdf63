// Host setting for `bash start.sh`, written for this project: fills Mono's registry (MONO_REGISTRY_PATH)
// with the values that the prerequisite checks read on a supported Windows Server 2016 with IIS 10,
// VC++ 2015, .NET Core 3.1, .NET 5, .NET 8 and .NET Framework 4.8. Nothing here stands for the IIS
// app pools and web apps: the prerequisite dialog's Install creates them in the IIS stand-in.
using Microsoft.Win32;

static class HostRegistry
{
    static void Main()
    {
        RegistryKey software = Registry.LocalMachine.CreateSubKey("SOFTWARE");
        RegistryKey windows = software.CreateSubKey(@"Microsoft\Windows NT\CurrentVersion");
        windows.SetValue("CurrentVersion", "6.3");
        windows.SetValue("CurrentMajorVersionNumber", 10);
        windows.SetValue("CurrentMinorVersionNumber", 0);
        windows.SetValue("CurrentBuildNumber", "14393");
        software.CreateSubKey(@"Microsoft\InetStp").SetValue("MajorVersion", 10);
        software.CreateSubKey(@"Microsoft\VisualStudio\14.0\VC\Runtimes\x64").SetValue("Installed", 1);
        RegistryKey runtimes = software.CreateSubKey(@"dotnet\Setup\InstalledVersions\x64\sharedfx\Microsoft.NETCore.App");
        runtimes.SetValue("3.1.32", 1);
        runtimes.SetValue("5.0.17", 1);
        runtimes.SetValue("8.0.22", 1);
        software.CreateSubKey(@"Microsoft\NET Framework Setup\NDP\v4\Full").SetValue("Release", 528040);
        software.CreateSubKey(@"Microsoft\IIS Extensions\IIS AspNetCore Module V2");
    }
}
