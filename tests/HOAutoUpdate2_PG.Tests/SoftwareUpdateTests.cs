/*
 * Drives the whole software-update path from a form in a prepared test installation. The database
 * is set one version ahead of the installed software, and then the download-and-apply button
 * handler is invoked directly. The tests check the installed files, the merged web.config, the
 * version written to disk and to the database, the update report, and the scheduled tasks.
 * UpdateSoftware prepares this state and returns the dialog texts it collected, and
 * WebConfigSetting reads the result back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32.TaskScheduler;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class SoftwareUpdateTests
    {
        /// <summary>
        /// Installed web.config with an older webpages:Version and a site-specific ApiBaseUrl, so
        /// the tests can tell a merge (URL kept, version raised) from a whole replacement (URL
        /// reset).
        /// </summary>
        private const string InstalledWebConfig = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n    <add key=\"webpages:Version\" value=\"2.0.0.0\" />\n    <add key=\"ApiBaseUrl\" value=\"http://installed.site/api\" />\n  </appSettings>\n</configuration>\n";

        private static string WebConfigSetting(string key)
        {
            // Takes the first add element with a matching key; First throws if the key is absent,
            // which fails the calling test.
            return XDocument.Load(Path.Combine(Harness.InstallPath, "WebAPI", "web.config")).Descendants("add").First(a => (string)a.Attribute("key") == key).Attribute("value").Value;
        }

        /// <summary>The database is one version ahead of the installed software, as after a database update.</summary>
        private static string UpdateSoftware(string installedSoftwareVersion)
        {
            // Harness.Init runs first so each call starts from the same prepared installation and
            // database.
            Harness.Init();
            // The launcher may start the program from another folder than its own.
            Environment.CurrentDirectory = Harness.Root;
            // The version is spliced straight into the SQL text, so callers pass plain dotted
            // versions such as "12.8.0".
            Harness.Psql("-c \"UPDATE Gateway.Packdef SET DB_Version = '12.9.0', SW_Version = '" + installedSoftwareVersion + "'\"");
            Directory.CreateDirectory(Path.Combine(Harness.InstallPath, "WebAPI"));
            // Written after the folder exists, because WriteAllText does not create directories.
            File.WriteAllText(Path.Combine(Harness.InstallPath, "WebAPI", "web.config"), InstalledWebConfig);
            using (var dialogs = new Dialogs())
            using (var form = Harness.NewForm())
            {
                // Counts DownloadProgress events raised by the form's own downloader, so the
                // assertion below proves the UI path reported progress.
                int progressReports = 0;
                Harness.Get<DownloaderBase>(form, "_downloader").DownloadProgress += (s, e) => progressReports++;
                // The handler runs synchronously here, so the update has finished before the
                // assertions read the label and progress bar.
                Harness.Call(form, "btnDownloadAndApplySW_Click", form, EventArgs.Empty);
                Assert.Equal("12.9.0", Harness.Get<Label>(form, "lblCurrentSWVersion").Text);
                Assert.True(progressReports > 0);
                Assert.Equal(100, Harness.Get<ProgressBar>(form, "pgrDownloadSW").Value);
                return dialogs.All;
            }
        }

        [Fact]
        public void TheUpdateReplacesTheFilesKeepsWebConfigSettingsWritesTheVersionAndReports()
        {
            // Deleting first means the report found later was written by this run; File.Delete
            // does not throw when the file is missing.
            File.Delete(Harness.ReportFile);

            string messages = UpdateSoftware("12.8.0");

            Assert.Contains("PrerequsiteCheckDetails", messages);
            // Version 12.9.0 is stored in a nine-digit form, 012009000.
            Assert.Equal("012009000", File.ReadAllText(Path.Combine(Harness.InstallPath, "Shared", "PackageVersion.txt")).Trim());
            Assert.True(File.Exists(Path.Combine(Harness.InstallPath, "Install.txt")));
            Assert.Equal("http://installed.site/api", WebConfigSetting("ApiBaseUrl"));
            Assert.Equal("3.0.0.0", WebConfigSetting("webpages:Version"));
            // The old web.config is kept under the installed version's nine-digit prefix, here
            // 012008000.
            Assert.True(File.Exists(Path.Combine(Harness.InstallPath, "WebAPI", "012008000web.config")));
            Assert.Equal("012009000", File.ReadAllText(Path.Combine(Harness.BinDir, "SWVersion.txt")));
            Assert.Equal("12.9.0", Harness.Scalar("SELECT SW_Version FROM Gateway.Packdef"));
            // The report's clientname must match the company name in ADMCMP.
            Assert.Equal(Harness.Scalar("SELECT CMPNAME FROM ADMCMP"), (string)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Harness.ReportFile))["clientname"]);
        }

        [Fact]
        public void AFirstUpdateWithALiveSyncStoreRegistersBothTasksAndRunsThePackagedSsoProgram()
        {
            Harness.Init();
            // Here SW_Version keeps its prepared value; only the database version and the site
            // sync mode change.
            Harness.Psql("-c \"UPDATE Gateway.Packdef SET DB_Version = '12.9.0'; UPDATE ADMSITE SET DATASYNCMODE = 'A'\"");
            // File.Delete throws on a null path, so TASKSCHEDULER_STORE must be set for this test
            // to run.
            File.Delete(Environment.GetEnvironmentVariable("TASKSCHEDULER_STORE"));
            string ssoRuns = null;
            using (new Dialogs())
            {
                // The tasks run the programs of the installation that Program.Main finds.
                Harness.RunProgram(form =>
                {
                    // The programs come with the package: the installation starts without them.
                    string shared = Path.Combine(AppContext.InstallPath, "Shared");
                    // Removing Shared means the SSO program found later can only have come from
                    // the package.
                    if (Directory.Exists(shared))
                        Directory.Delete(shared, true);
                    // Built inside the callback because AppContext.InstallPath is only meaningful
                    // once the program has started.
                    ssoRuns = Path.Combine(shared, "ERPSSOIntegrator", "ERPSSOIntegrator.runs.txt");
                    Harness.Call(form, "btnDownloadAndApplySW_Click", form, EventArgs.Empty);
                });
            }
            using (var tasks = new TaskService())
            {
                Assert.NotNull(tasks.GetTask("Tordarix\\HO Cleanup Service"));
                Assert.NotNull(tasks.GetTask("Tordarix\\ERP SSO Integration Service"));
            }
            // The SSO program runs on its own, so the test polls up to 50 × 100 ms = 5 s; if the
            // file never appears, ReadAllText throws and the test fails.
            for (int i = 0; i < 50 && !File.Exists(ssoRuns); i++)
                System.Threading.Thread.Sleep(100);
            // The run file records the argument the task passed to the SSO program.
            Assert.Equal("Update_SSO_INFO", File.ReadAllText(ssoRuns).Trim());
        }

        [Fact]
        public void BeforeVersion12_8TheInstalledWebConfigIsReplacedWhole()
        {
            // 12.7.0 is below 12.8, which selects the whole-file replacement instead of the merge.
            UpdateSoftware("12.7.0");

            // The packaged URL has replaced the installed one.
            Assert.Equal("http://127.0.0.1/TordarixAPI", WebConfigSetting("ApiBaseUrl"));
            // No backup is made when the file is replaced whole.
            Assert.False(File.Exists(Path.Combine(Harness.InstallPath, "WebAPI", "012007000web.config")));
        }
    }
}
