/*
 * Open the main form against the sample database and check what it shows at start and how its tabs
 * switch panels. Further tests check how closing sets and clears the LOCKED flag in
 * Gateway.Packdef, and how Program.Main and SingleInstance refuse a start without the launcher
 * argument or while a copy is already running. Each test answers the form's dialogs through
 * Dialogs, and most first reset files and the database with Harness.Init.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartShowsVersionsSerialAndMirror()
        {
            Harness.Init();
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                Assert.Equal("12.8.0", Harness.Get<Label>(form, "lblCurrentDBVersion").Text);
                Assert.Equal("12.8.0", Harness.Get<Label>(form, "lblCurrentSWVersion").Text);
                Assert.Equal("HO-0001", Harness.Get<Label>(form, "lblSwSerial").Text);
                Assert.Equal("ftp://127.0.0.1:2121", Harness.Get<Label>(form, "lblCurrentFTPHostInUse").Text);
            }
        }

        [Fact]
        public void EachTabShowsItsOwnPanel()
        {
            Harness.Init();
            string[] panels = { "pnlDBUpdateDescription", "pnlSWUpdateDescription", "pnlApplyPatch", "pnlCustomPatches", "pnlServices", "pnlToolsDescription" };
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                var tabs = Harness.Get<TabControl>(form, "tabControl1");
                // Going from the last tab down means every assignment changes the selection,
                // including the final return to the first tab, which is already selected when the
                // form opens. Setting an index that is already selected raises no
                // SelectedIndexChanged.
                for (int tab = panels.Length - 1; tab >= 0; tab--)
                {
                    tabs.SelectedIndex = tab;
                    for (int p = 0; p < panels.Length; p++)
                    {
                        Assert.Equal(p == tab, Harness.Get<Panel>(form, panels[p]).Visible);
                    }
                }
            }
        }

        [Fact]
        public void ClosingTheFormClearsTheLockThatLoadingSets()
        {
            Harness.Init();
            using (new Dialogs())
            {
                // Not in a using block, because Close is the step under test and the lock is read
                // before and after it.
                var form = Harness.NewForm();
                Assert.Equal("Y", Harness.Scalar("SELECT LOCKED FROM Gateway.Packdef"));
                form.Close();
                Assert.Equal("N", Harness.Scalar("SELECT LOCKED FROM Gateway.Packdef"));
            }
        }

        [Fact]
        public void DecliningToCloseWhileBusyKeepsTheLockAndTheLicenceCheck()
        {
            Harness.Init();
            // Only the busy prompt is answered No; every other dialog gets OK.
            using (new Dialogs((f, text) => text.StartsWith("AutoUpdate is busy") ? DialogResult.No : DialogResult.OK))
            {
                var form = Harness.NewForm();
                Harness.Set(form, "_autoUpdateIsBusy", true);
                form.Close();

                // Declining cancels the close, so the form stays shown and neither the lock nor
                // the licence flag is cleared.
                Assert.True(form.Visible);
                Assert.Equal("Y", Harness.Scalar("SELECT LOCKED FROM Gateway.Packdef"));
                Assert.True(Harness.Get<bool>(form, "_licenseCheckDone"));

                Harness.Set(form, "_autoUpdateIsBusy", false);
                form.Close();
                Assert.Equal("N", Harness.Scalar("SELECT LOCKED FROM Gateway.Packdef"));
            }
        }

        [Fact]
        public void AStartWithoutTheLauncherArgumentIsRefused()
        {
            using (var dialogs = new Dialogs())
            {
                // Main gets an empty argument array, so the launcher argument is missing.
                Harness.Call(typeof(TordarixUpdater).Assembly.GetType("HOAutoUpdate2_PG.Program"), "Main", new object[] { new string[0] });
                Assert.Contains("Direct execution of HOAutoUpdate2 app is not supported", dialogs.All);
            }
        }

        [Fact]
        public void ASecondInstanceIsRefused()
        {
            Harness.Init();
            // A separate process under mono, started with the launcher argument, takes the
            // single-instance lock and sets the database flag.
            var info = new ProcessStartInfo("mono", "HOAutoUpdate2_PG.exe HOAutoUpdate1") { UseShellExecute = false, WorkingDirectory = Harness.BinDir };
            using (Process first = Process.Start(info))
            {
                try
                {
                    // Polls every 100 ms for up to 300 rounds, about 30 seconds, until the first
                    // process has marked the row locked.
                    for (int i = 0; i < 300 && Harness.Scalar("SELECT LOCKED FROM Gateway.Packdef") != "Y"; i++)
                        Thread.Sleep(100);
                    Assert.Equal("Y", Harness.Scalar("SELECT LOCKED FROM Gateway.Packdef"));
                    // While the first process holds the named lock, a new SingleInstance with the
                    // same name throws an IOException.
                    Assert.ThrowsAny<IOException>(() => new SingleInstance(100, "Global\\TORDARIX_AUTOUPDATE"));
                }
                finally
                {
                    // Killing in finally keeps a failed assertion from leaving the process running
                    // and holding the lock.
                    first.Kill();
                }
            }
        }
    }
}
