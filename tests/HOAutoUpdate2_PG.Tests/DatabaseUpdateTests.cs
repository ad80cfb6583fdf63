/*
 * Tests the updater's database tab: the licence checks, the list of versions above the database's,
 * ticking rows in the grid, the block and white lists, applying scripts through psql, migration
 * before listing, and a script that fails to set the version. Private fields and handlers are
 * reached through Harness.Get, Set and Call. Tick and Apply drive the grid and the button through
 * mouse and click events, so the form's own event handling runs. A Dialogs scope captures and
 * answers every dialog, and its callback picks the reply by form or by text.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HOAutoUpdate2_PG.Tests
{
    public class DatabaseUpdateTests
    {
        /// <summary>
        /// Reads the form's private table of listed updates; its rows carry Version and the
        /// Selected flag.
        /// </summary>
        private static AutoUpdateCollection.UpdateListDataTable Updates(TordarixUpdater form)
        {
            return Harness.Get<AutoUpdateCollection.UpdateListDataTable>(form, "_availableDBUpdates");
        }

        /// <summary>Clicks the tick box of the row as the mouse does.</summary>
        private static void Tick(TordarixUpdater form, int row)
        {
            var grid = Harness.Get<DataGridView>(form, "dgvUpdates");
            // Column 0 holds the tick box; false returns the whole cell rectangle, so the click
            // lands in the cell's middle even when part of it is scrolled out.
            System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(0, row, false);
            var click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            // Down, up and click are sent in the order a real click produces them, through the
            // grid's protected handlers.
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                Harness.Call(grid, handler, click);
        }

        /// <summary>Clicks Download and Apply, which takes the focus from the grid as a click does.</summary>
        private static void Apply(TordarixUpdater form)
        {
            var button = Harness.Get<Button>(form, "btnDownloadAndApplyDBUpdates");
            button.Focus();
            button.PerformClick();
        }

        [Fact]
        public void WithoutLicenceDataTheCheckRefusesWithItsMessage()
        {
            Harness.Init();
            using (var dialogs = new Dialogs())
            using (var form = Harness.NewForm(licenceChecked: false))
            {
                Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);

                Assert.Contains("No valid licence", dialogs.All);
                Assert.Equal(0, Updates(form).Rows.Count);
            }
        }

        [Fact]
        public void WithoutLicenceDataApplyingRefusesAndLogsWhyTheUpdateStopped()
        {
            Harness.Init();
            // Only the log text written after this point is checked below, so entries left by
            // earlier tests cannot satisfy the assertion.
            string logBefore = File.Exists(Logger.LogFilePath) ? File.ReadAllText(Logger.LogFilePath) : "";
            using (var dialogs = new Dialogs())
            using (var form = Harness.NewForm())
            {
                Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                // The check above passed with licence data; clearing the flag afterwards makes
                // only the apply step meet the missing licence.
                Harness.Set(form, "_licenseCheckDone", false);
                Tick(form, 0);
                Apply(form);

                Assert.Contains("No valid licence", dialogs.All);
            }
            Assert.Contains("Software update is not possible at this point.", File.ReadAllText(Logger.LogFilePath).Substring(logBefore.Length));
            // The database version is unchanged at 12.8.0.
            Assert.Equal("12.8.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
        }

        [Fact]
        public void CheckingListsTheVersionsAboveTheDatabaseAndTickingMarksEveryRowUpToIt()
        {
            Harness.Init();
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);

                var updates = Updates(form);
                // Versions appear in ascending nine-digit form; these three are the ones above the
                // 12.8.0 database.
                Assert.Equal(new[] { "012009000", "012010000", "012011000" }, updates.Select(r => r.Version).ToArray());
                Assert.Equal("3", Harness.Get<Label>(form, "lblApplicableUpdateCount").Text);
                var grid = Harness.Get<DataGridView>(form, "dgvUpdates");
                // Grid columns 1, 2 and 6 of the first row show the dotted version, the date and
                // the description.
                Assert.Equal(new object[] { "12.9.0", "20230101", "Release 12.9.0" }, new[] { 1, 2, 6 }.Select(c => grid[c, 0].Value).ToArray());

                Tick(form, 0);
                // Ticking the first row selects just that row.
                Assert.Single(updates.Select("Selected = 1"));

                Tick(form, 1);
                // Ticking the second row selects it and every row above it; Selected holds 1 or 0.
                Assert.Equal(new[] { 1, 1, 0 }, updates.Select(r => r.Selected).ToArray());
                // The grid paints a tick only for a true value.
                Assert.Equal(new object[] { true, true, false }, Enumerable.Range(0, 3).Select(r => grid[0, r].Value).ToArray());

                Tick(form, 0);
                // Ticking the first row again while it is ticked clears every row, including the
                // second.
                Assert.Equal(new[] { 0, 0, 0 }, updates.Select(r => r.Selected).ToArray());
            }
        }

        [Fact]
        public void TheBlockAndWhiteListsHoldBackBlockedInstallationsAndLockedVersions()
        {
            Harness.Init();
            using (var dialogs = new Dialogs())
            {
                // With serial HO-0002, only 012009000 of the three versions is listed.
                Harness.Psql("-c \"UPDATE Gateway.Packdef SET SW_SERIAL = 'HO-0002'\"");
                using (var form = Harness.NewForm())
                {
                    Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                    Assert.Equal(new[] { "012009000" }, Updates(form).Select(r => r.Version).ToArray());
                }

                // Serial HO-0900 is refused: the message names the serial and nothing is listed.
                // The single Dialogs scope collects the messages of both forms.
                Harness.Psql("-c \"UPDATE Gateway.Packdef SET SW_SERIAL = 'HO-0900'\"");
                using (var form = Harness.NewForm())
                {
                    Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                    Assert.Contains("(Serial: 'HO-0900') has been blocked from recieving updates", dialogs.All);
                    Assert.Equal(0, Updates(form).Rows.Count);
                }
            }
        }

        [Fact]
        public void ApplyingRunsEachScriptThroughPsqlAndASecondBatchAppliesTheRowLeft()
        {
            Harness.Init();
            // The prerequisite details dialog is answered Cancel and all others OK.
            using (var dialogs = new Dialogs((f, text) => f is PrerequsiteCheckDetails ? DialogResult.Cancel : DialogResult.OK))
            {
                // The launcher may start the program from another folder than its own.
                Environment.CurrentDirectory = Harness.Root;
                // The paths are Program.Main's own: psql must be able to open the downloaded scripts.
                Harness.RunProgram(form =>
                {
                    Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                    Tick(form, 1);
                    // Counts the output files already present, so the check below sees only the
                    // ones this apply adds.
                    string[] outputs = Directory.GetFiles(AppContext.ScriptRunOutputPath, "*_ScriptOutput_*.txt");

                    Apply(form);

                    Assert.Equal("12.10.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
                    Assert.Equal("12.10.0", Harness.Get<Label>(form, "lblCurrentDBVersion").Text);
                    Assert.Equal("1", Harness.Scalar("SELECT Status FROM Gateway.Patch_History WHERE Patch_Version = '012010000'"));
                    // Two new output files appear because ticking row 1 marked 012009000 and
                    // 012010000, and each script's psql run writes one file.
                    Assert.Equal(outputs.Length + 2, Directory.GetFiles(AppContext.ScriptRunOutputPath, "*_ScriptOutput_*.txt").Length);
                    Assert.Contains("Update complete.", dialogs.All);
                    // Only the version above the new database version is still listed.
                    Assert.Equal(new[] { "012011000" }, Updates(form).Select(r => r.Version).ToArray());

                    // The update went on to the Software tab: back on the Database tab, tick the row left.
                    Harness.Get<TabControl>(form, "tabControl1").SelectedIndex = 0;
                    // Row 0 is now 012011000, the only row left.
                    Tick(form, 0);
                    Apply(form);

                    Assert.Equal("12.11.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
                    // After the second batch no update is listed.
                    Assert.Empty(Updates(form));
                });
            }
        }

        [Fact]
        public void PsqlIsGivenThePortOfTheInstallationsDatabase()
        {
            Harness.Init();
            string script = Path.Combine(AppContext.DownloadedDBUpdatesPath, "012009000.SQL");
            File.Copy(Path.Combine(Harness.MirrorDir, "HOUpdates", "DBUpdatesPG", "012009000.SQL"), script);
            string patch = Path.Combine(Harness.Root, "fix.sql");
            File.WriteAllText(patch, "UPDATE DBUpdateStatus SET UpdStatus = 1;\n");
            // psql's default port leads nowhere here: only the port of the connection string reaches the database.
            Environment.SetEnvironmentVariable("PGPORT", "1");
            try
            {
                using (new Dialogs())
                using (var form = Harness.NewForm())
                {
                    // RunSQL takes the version and the downloaded script; RunSQLScript takes the
                    // patch file and the folder for its output.
                    Harness.Call(form, "RunSQL", "012009000", script);
                    Harness.Call(form, "RunSQLScript", patch, AppContext.ScriptRunOutputPath);
                }
            }
            finally
            {
                // Clearing PGPORT in finally keeps the bad port from reaching later tests in this
                // process.
                Environment.SetEnvironmentVariable("PGPORT", null);
            }
            // The script brought the database to 12.9.0, so RunSQL's psql run reached the database
            // despite PGPORT=1.
            Assert.Equal("12.9.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
        }

        [Fact]
        public void ADatabaseWithAMigrationPatchOnTheMirrorIsMigratedBeforeItsUpdatesAreListed()
        {
            Harness.Init();
            // Lowering the version to 12.7.0 makes the check prompt for migration, and the
            // callback accepts with Yes.
            Harness.Psql("-c \"UPDATE Gateway.Packdef SET DB_Version = '12.7.0'\"");
            using (var dialogs = new Dialogs((f, text) => text.StartsWith("Your database needs to be migrated") ? DialogResult.Yes : DialogResult.OK))
            using (var form = Harness.NewForm())
            {
                Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);

                Assert.Contains("Database is updated to version 12.8.0.", dialogs.All);
                // After migrating to 12.8.0, the same three versions are listed as for a database
                // that started there.
                Assert.Equal(new[] { "012009000", "012010000", "012011000" }, Updates(form).Select(r => r.Version).ToArray());
            }
            Assert.Equal("12.8.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
        }

        [Fact]
        public void AScriptThatDoesNotSetTheVersionStopsTheRunAndMarksItsHistoryFailed()
        {
            Harness.Init();
            string script = Path.Combine(AppContext.DownloadedDBUpdatesPath, "012009000.SQL");
            // The script records its patch as done but never changes DB_Version.
            File.WriteAllText(script, "INSERT INTO Gateway.Patch_History (Patch_Version, Status) VALUES ('012009000', 1);\n");
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                // Assert.Throws passes only for exactly System.Exception, not for a subclass.
                Assert.Throws<Exception>(() => Harness.Call(form, "RunSQL", "012009000", script));
            }
            // The Status of 1 that the script wrote has become 0, marking the history failed, and
            // the version is unchanged.
            Assert.Equal("0", Harness.Scalar("SELECT Status FROM Gateway.Patch_History WHERE Patch_Version = '012009000'"));
            Assert.Equal("12.8.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
        }
    }
}
