/*
 * Run the prerequisite checks for software updates against registry values the tests write, and
 * drive the dialog that lists failed checks and installs what is missing.
 * RegisterWebAppPrerequisites writes values for the Windows, IIS, runtime and .NET checks, leaving
 * app pool and web app checks to fail. UnregisterWebAppPrerequisites removes every top key
 * involved, in a finally block. DetailsOf turns CheckResult objects into the table the dialog
 * takes. After each install click, a test reruns the requirement through a fresh
 * PrerequisiteChecker to show the change outlasts the dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using HOAutoUpdate2_PG.Helper;
using Microsoft.Win32;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class PrerequisiteTests
    {
        private static RegistryKey LocalMachine
        {
            // Opens HKEY_LOCAL_MACHINE in its 32-bit view on every access.
            get { return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32); }
        }

        /// <summary>
        /// These are the top keys under which the tests write; deleting them removes everything the
        /// tests added.
        /// </summary>
        private static readonly string[] Keys =
        {
            @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", @"SOFTWARE\Microsoft\InetStp", @"SOFTWARE\Microsoft\VisualStudio\14.0",
            @"SOFTWARE\dotnet", @"SOFTWARE\Microsoft\NET Framework Setup", @"SOFTWARE\Microsoft\IIS Extensions"
        };

        /// <summary>The Windows, IIS and .NET pieces that the web apps of 12.8.0 need, as their setups register them.</summary>
        private static void RegisterWebAppPrerequisites()
        {
            LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion").SetValue("CurrentVersion", "6.3");
            LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\InetStp").SetValue("MajorVersion", 10);
            LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64").SetValue("Installed", 1);
            // Two runtime versions are registered as value names under the same key.
            LocalMachine.CreateSubKey(@"SOFTWARE\dotnet\Setup\InstalledVersions\x64\sharedfx\Microsoft.NETCore.App").SetValue("5.0.17", 1);
            LocalMachine.CreateSubKey(@"SOFTWARE\dotnet\Setup\InstalledVersions\x64\sharedfx\Microsoft.NETCore.App").SetValue("3.1.32", 1);
            LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full").SetValue("Release", 461808);
            // Created empty, because only the key's presence is set up.
            LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\IIS Extensions\IIS AspNetCore Module V2");
        }

        private static void UnregisterWebAppPrerequisites()
        {
            foreach (string key in Keys)
                LocalMachine.DeleteSubKeyTree(key, false);
        }

        /// <summary>The table the prerequisite dialog lists, one row a result, each under its dotted version.</summary>
        private static DataTable DetailsOf(IEnumerable<CheckResult> results)
        {
            var details = new DataTable();
            foreach (string column in new[] { "Version", "Requirement", "StatusDisplay", "Details" })
                details.Columns.Add(column, typeof(string));
            details.Columns.Add("ShowButton", typeof(bool));
            details.Columns.Add("KBUrl", typeof(string));
            details.Columns.Add("ReqCode", typeof(string));
            details.Columns.Add("Status", typeof(int));
            foreach (CheckResult r in results)
            {
                // Version is nine digits, three per part: "012008000" gives 12, 8 and 0, shown as
                // 12.8.0.
                string version = string.Join(".", new[] { 0, 3, 6 }.Select(i => int.Parse(r.Version.Substring(i, 3))));
                // Values are added by position, so this list must keep the order of the columns
                // defined above.
                details.Rows.Add(version, r.Requirement, r.StatusDisplay, r.Detail, r.ShowButton, r.KBurl, r.ReqCode, r.Status);
            }
            return details;
        }

        [Fact]
        public void BeforeASoftwareUpdateFrom12_8TheDialogListsTheFailedChecksWithTheirDetails()
        {
            Harness.Init();
            DataTable listed = null;
            // Captures the table the prerequisite dialog was built with and cancels the dialog;
            // every other dialog gets OK.
            using (new Dialogs((f, text) =>
            {
                if (f is PrerequsiteCheckDetails)
                {
                    listed = Harness.Get<DataTable>(f, "_preReqDet");
                    return DialogResult.Cancel;
                }
                return DialogResult.OK;
            }))
            using (var form = Harness.NewForm())
            {
                // Nothing is registered, so each check that applies before a software update from
                // 12.8.0 is expected to fail.
                Harness.Call(form, "btnDownloadAndApplySW_Click", form, EventArgs.Empty);
            }

            Assert.NotNull(listed);
            var codes = listed.Rows.Cast<DataRow>().Select(r => (string)r["ReqCode"]).ToArray();
            Assert.Equal(new[] { "WINDOWSSERVER2012R2", "IIS85", "VC++2015", "DOTNETCORE50", "NETFW472", "DOTNETCOREIISHOSTINGBUNDLE" }, codes);
            // Status 0 is the failed value, as the registry test below shows with a value one
            // short.
            Assert.All(listed.Rows.Cast<DataRow>(), r => Assert.Equal(0, r["Status"]));
            Assert.All(listed.Rows.Cast<DataRow>(), r => Assert.False(string.IsNullOrEmpty((string)r["Details"])));
        }

        [Fact]
        public void InstallingAnAppPoolRequirementCreatesItInIisAndTheRowTurnsToSuccess()
        {
            Harness.Init();
            RegisterWebAppPrerequisites();
            try
            {
                var checker = new PrerequisiteChecker();
                // Only failed results are kept, in the checker's order, so an index in this list
                // matches the dialog row built from it.
                var failed = checker.PerformPreRequisiteChecks("012008000", PrerequisiteChecker.Applicability.BeforeSWUpdate).Where(r => r.Status == PrerequisiteChecker.Status.Failed).ToList();
                Assert.Contains(failed, r => r.ReqCode == "COREAPPPOOL_TORDARIXAPI");

                DataTable details = DetailsOf(failed);

                using (new Dialogs())
                using (var dialog = new PrerequsiteCheckDetails(details))
                {
                    dialog.Show();
                    var grid = Harness.Get<DataGridView>(dialog, "gridPrereqDeatails");
                    // The StatusDisplay column is headed Status, and only version, requirement and
                    // status are visible.
                    Assert.Equal("Status", grid.Columns["StatusDisplay"].HeaderText);
                    Assert.Equal(new[] { "Version", "Requirement", "StatusDisplay" }, grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name));
                    int row = failed.FindIndex(r => r.ReqCode == "COREAPPPOOL_TORDARIXAPI");
                    // The install button acts on the row that holds the current cell.
                    grid.CurrentCell = grid.Rows[row].Cells[0];
                    Harness.Call(dialog, "btnInstall_Click", dialog, EventArgs.Empty);

                    Assert.Equal("Success", details.Rows[row]["StatusDisplay"]);
                    Assert.Equal(1, details.Rows[row]["Status"]);
                }
                // Checked again outside the dialog to confirm the pool now exists in IIS.
                Assert.True(new DotNetCoreInfraHandler().CheckAppPoolExistence("TordarixAPICore"));
                Assert.Equal(1, new PrerequisiteChecker { Version = "012008000" }.PerformRequirementCheck("COREAPPPOOL_TORDARIXAPI").Status);
            }
            finally
            {
                UnregisterWebAppPrerequisites();
            }
        }

        [Fact]
        public void ThePOSAndFinanceAppPoolsThatInstallCreatesCarryTheirWebAppsAndPassTheirChecks()
        {
            Harness.Init();
            RegisterWebAppPrerequisites();
            try
            {
                // The single-argument overload is used, and the failed results of the two versions
                // are joined in that order.
                var failed = new PrerequisiteChecker().PerformPreRequisiteChecks("011152000").Concat(new PrerequisiteChecker().PerformPreRequisiteChecks("012001000"))
                    .Where(r => r.Status == PrerequisiteChecker.Status.Failed).ToList();
                Assert.Equal(new[] { "COREAPPPOOL", "POSWEBAPP", "COREAPPPOOL_FINANCE", "FINANCEAPI" }, failed.Select(r => r.ReqCode));

                DataTable details = DetailsOf(failed);

                using (new Dialogs())
                using (var dialog = new PrerequsiteCheckDetails(details))
                {
                    dialog.Show();
                    var grid = Harness.Get<DataGridView>(dialog, "gridPrereqDeatails");
                    // Each row is installed in turn and must report Success before the next one.
                    for (int row = 0; row < failed.Count; row++)
                    {
                        grid.CurrentCell = grid.Rows[row].Cells[0];
                        Harness.Call(dialog, "btnInstall_Click", dialog, EventArgs.Empty);
                        Assert.Equal("Success", details.Rows[row]["StatusDisplay"]);
                    }
                }
                var handler = new DotNetCoreInfraHandler();
                Assert.True(handler.CheckWebAppAndAppPoolExistence("POS", "TordarixPOS"));
                Assert.True(handler.CheckWebAppAndAppPoolExistence("Finance", "TordarixFinance"));
                foreach (CheckResult r in failed)
                    Assert.Equal(1, new PrerequisiteChecker { Version = r.Version }.PerformRequirementCheck(r.ReqCode).Status);
            }
            finally
            {
                UnregisterWebAppPrerequisites();
            }
        }

        [Fact]
        public void ARequirementMetInTheRegistryPassesAndOneBelowItFails()
        {
            Harness.Init();
            var checker = new PrerequisiteChecker { Version = "012008000" };
            try
            {
                // One below the value RegisterWebAppPrerequisites writes, so the check gives 0;
                // the next value gives 1.
                LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full").SetValue("Release", 461807);
                Assert.Equal(0, checker.PerformRequirementCheck("NETFW472").Status);

                LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full").SetValue("Release", 461808);
                Assert.Equal(1, checker.PerformRequirementCheck("NETFW472").Status);
            }
            finally
            {
                UnregisterWebAppPrerequisites();
            }
        }
    }
}
