// Stand-in for the programs that the installation's scheduled tasks run, Shared\HOCleanup.exe and
// Shared\ERPSSOIntegrator\ERPSSOIntegrator.exe, written for this project: build.sh compiles it under
// each name into the software packages. It does none of their work: it appends the arguments it was
// run with, as one line, to <its own name>.runs.txt beside itself.
using System;
using System.IO;
using System.Reflection;

static class TaskProgram
{
    static void Main(string[] args)
    {
        string program = Assembly.GetEntryAssembly().Location;
        File.AppendAllText(Path.ChangeExtension(program, ".runs.txt"), string.Join(" ", args) + Environment.NewLine);
    }
}
