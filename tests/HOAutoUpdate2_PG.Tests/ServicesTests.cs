/*
 * Check the Services tab and the closing step that puts back a removed folder share. The first
 * test runs a copy of /bin/sleep from inside the installation folder, so it shows up as an
 * installation process. It then selects the tab, kills the listed processes and checks that the
 * table empties. The second test sets the form's share fields directly, closes the form and looks
 * in the log for the share being created again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void TheTabReportsThatServicesCannotBeReadHereAndListsAndKillsTheInstallationsProcesses()
        {
            Harness.Init();
            string program = Path.Combine(Harness.InstallPath, "Shared", "TordarixAgent");
            Directory.CreateDirectory(Path.GetDirectoryName(program));
            // Copied into the installation so that the running process's file lies under the
            // install path.
            File.Copy("/bin/sleep", program);
            using (Process agent = Process.Start(program, "60"))
            using (var dialogs = new Dialogs())
            using (var form = Harness.NewForm())
            {
                try
                {
                    // Index 4 selects the tab whose panel is pnlServices.
                    Harness.Get<TabControl>(form, "tabControl1").SelectedIndex = 4;

                    Assert.Contains("Error occured while getting services.", dialogs.All);
                    var processes = Harness.Get<AutoUpdateCollection.RunningProcessesDataTable>(form, "_runningProcesses");
                    Assert.Equal(new[] { agent.Id }, processes.Select(r => r.ProcessId).ToArray());

                    Harness.Call(form, "btnKillProcesses_Click", form, EventArgs.Empty);

                    // Waits up to five seconds for the kill to take effect.
                    Assert.True(agent.WaitForExit(5000));
                    Assert.Equal(0, processes.Rows.Count);
                }
                finally
                {
                    // Checked first, because Kill on an exited process throws.
                    if (!agent.HasExited)
                        agent.Kill();
                }
            }
        }

        [Fact]
        public void ClosingRestoresTheFolderShareThatThisSessionRemoved()
        {
            Harness.Init();
            using (new Dialogs())
            {
                var form = Harness.NewForm();
                Harness.Set(form, "_isFolderShareRemoved", true);
                Harness.Set(form, "_sharedPath", Harness.InstallPath);
                Harness.Set(form, "_shareName", "TORDARIX");
                form.Close();
            }
            // The log is read after the dialogs are disposed, once closing has finished writing.
            Assert.Contains("Creating share 'TORDARIX' for " + Harness.InstallPath, File.ReadAllText(Logger.LogFilePath));
        }
    }
}
