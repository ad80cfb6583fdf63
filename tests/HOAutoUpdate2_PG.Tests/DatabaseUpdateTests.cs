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
        private static AutoUpdateCollection.UpdateListDataTable Updates(TordarixUpdater form)
        {
            return Harness.Get<AutoUpdateCollection.UpdateListDataTable>(form, "_availableDBUpdates");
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
        public void CheckingListsTheVersionsAboveTheDatabaseAndTickingMarksEveryRowUpToIt()
        {
            Harness.Init();
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);

                var updates = Updates(form);
                Assert.Equal(new[] { "012009000", "012010000", "012011000" }, updates.Select(r => r.Version).ToArray());
                Assert.Equal("3", Harness.Get<Label>(form, "lblApplicableUpdateCount").Text);

                var bsUpdates = Harness.Get<BindingSource>(form, "bsUpdates");
                bsUpdates.Position = 1;
                updates[1].Selected = 1;
                Harness.Call(form, "dgvUpdates_CellContentClick", form, new DataGridViewCellEventArgs(0, 1));
                Assert.Equal(new[] { 1, 1, 0 }, updates.Select(r => r.Selected).ToArray());

                bsUpdates.Position = 0;
                updates[0].Selected = 0;
                Harness.Call(form, "dgvUpdates_CellContentClick", form, new DataGridViewCellEventArgs(0, 0));
                Assert.Equal(new[] { 0, 0, 0 }, updates.Select(r => r.Selected).ToArray());
            }
        }

        [Fact]
        public void TheBlockAndWhiteListsHoldBackBlockedInstallationsAndLockedVersions()
        {
            Harness.Init();
            using (var dialogs = new Dialogs())
            {
                Harness.Psql("-c \"UPDATE Gateway.Packdef SET SW_SERIAL = 'HO-0002'\"");
                using (var form = Harness.NewForm())
                {
                    Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                    Assert.Equal(new[] { "012009000" }, Updates(form).Select(r => r.Version).ToArray());
                }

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
        public void ApplyingRunsEachScriptThroughPsqlAndRefreshesTheVersions()
        {
            Harness.Init();
            using (var dialogs = new Dialogs((f, text) => f is PrerequsiteCheckDetails ? DialogResult.Cancel : DialogResult.OK))
            using (var form = Harness.NewForm())
            {
                Harness.Call(form, "btnCheckForDBUpdates_Click", form, EventArgs.Empty);
                Harness.Call(form, "MarkUpdatesUpto", "012010000");

                Harness.Call(form, "btnDownloadAndApplyDBUpdates_Click", form, EventArgs.Empty);

                Assert.Equal("12.10.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
                Assert.Equal("12.10.0", Harness.Get<Label>(form, "lblCurrentDBVersion").Text);
                Assert.Equal("1", Harness.Scalar("SELECT Status FROM Gateway.Patch_History WHERE Patch_Version = '012010000'"));
                Assert.Equal(2, Directory.GetFiles(AppContext.ScriptRunOutputPath, "*_ScriptOutput_*.txt").Length);
                Assert.Contains("Update complete.", dialogs.All);
                Assert.Equal(new[] { "012011000" }, Updates(form).Select(r => r.Version).ToArray());
            }
        }

        [Fact]
        public void AScriptThatDoesNotSetTheVersionStopsTheRunAndMarksItsHistoryFailed()
        {
            Harness.Init();
            string script = Path.Combine(AppContext.DownloadedDBUpdatesPath, "012009000.SQL");
            File.WriteAllText(script, "INSERT INTO Gateway.Patch_History (Patch_Version, Status) VALUES ('012009000', 1);\n");
            using (new Dialogs())
            using (var form = Harness.NewForm())
            {
                Assert.Throws<Exception>(() => Harness.Call(form, "RunSQL", "012009000", script));
            }
            Assert.Equal("0", Harness.Scalar("SELECT Status FROM Gateway.Patch_History WHERE Patch_Version = '012009000'"));
            Assert.Equal("12.8.0", Harness.Scalar("SELECT DB_Version FROM Gateway.Packdef"));
        }
    }
}
